using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsVC : MonoBehaviour
{
    public GameObject settingsWindow;

    public Animator windowAC;
    public InputField hostInputField;
    public InputField loginInputField;
    public InputField passwordInputField;
    void Start()
    {

    }

    public void Load()
    {
        GameController.shared.Load();
        string host = GameController.shared.host;
        hostInputField.text = host;
        string login = GameController.shared.login;
        loginInputField.text = login;
        string password = GameController.shared.password;
        passwordInputField.text = password;
    }

    public void Save()
    {
        string host = hostInputField.text;
        GameController.shared.host = host;

        string login = loginInputField.text;
        GameController.shared.login = login;
        
        string password = passwordInputField.text;
        GameController.shared.password = password;
        
        GameController.shared.Save();
    }

    public void Show()
    {
        Load();
        windowAC.SetTrigger("Show");
    }

    public void Hide()
    {
        Save();
        settingsWindow.GetComponent<AdminUser>().Login();
        windowAC.SetTrigger("Hide");
    }
}
