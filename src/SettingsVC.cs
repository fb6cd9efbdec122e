/*
 * Settings window that edits the host, login and password held by GameController. Show reloads the
 * saved file into the input fields, then plays the Show animation. Hide writes the fields back,
 * saves, starts a new login and plays the Hide animation.
 */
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
        hostInputField.text = GameController.shared.host;
        loginInputField.text = GameController.shared.login;
        passwordInputField.text = GameController.shared.password;
    }

    public void Save()
    {
        GameController.shared.host = hostInputField.text;

        GameController.shared.login = loginInputField.text;
        
        GameController.shared.password = passwordInputField.text;
        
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
        // Needs an AdminUser on the settingsWindow object; otherwise GetComponent returns null and
        // the Login call throws.
        settingsWindow.GetComponent<AdminUser>().Login();
        windowAC.SetTrigger("Hide");
    }
}
