/*
 * Logs in to the configured host when the scene starts and shows the result in a status label and
 * a start button. Login reloads saved settings through the shared GameController and shows a grey
 * connecting state. A coroutine then posts the login and password as a form to /api/login.php over
 * HTTPS. A successful reply stores the returned PHPSESSID, marks the user logged in and saves. Any
 * other parsed reply clears the session, saves, and shows the server's error message in red.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class AdminUser : MonoBehaviour
{
    public Text connectionStatusText;
    public Button startButton;

    void Start()
    {
       Login();
    }
    /// <summary>
    /// Public so the settings window can retry after an edit; Load runs first so the request uses
    /// the values saved on disk.
    /// </summary>
    public void Login()
    {
        GameController.shared.Load();

        connectionStatusText.text = "Connecting...";
        connectionStatusText.color = Color.grey;
        startButton.interactable = false;

        StartCoroutine(LoginProcedure());
    }


    IEnumerator LoginProcedure()
    {
        string url = "https://" + GameController.shared.host + "/api/login.php";

        WWWForm form = new WWWForm();
        form.AddField("login", GameController.shared.login);
        form.AddField("password", GameController.shared.password);


        using UnityWebRequest www = UnityWebRequest.Post(url, form);

        yield return www.SendWebRequest();

        // On a network or HTTP failure only the error is logged, so the label stays on
        // Connecting... and the button stays disabled.
        if (www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Form upload complete!");
            ResponseMessage jsonObject = ResponseMessage.CreateFromJSON(www.downloadHandler.text);
            if(jsonObject.success)
            {
                GameController.shared.PHPSESSID = jsonObject.PHPSESSID;
                GameController.shared.isLoggedIn = true;
                GameController.shared.Save();

                connectionStatusText.text = "CONNECTED!";
                connectionStatusText.color = Color.green;

                startButton.interactable = true;
            }
            else
            {
                GameController.shared.PHPSESSID = "";
                GameController.shared.isLoggedIn = false;
                GameController.shared.Save();

                connectionStatusText.text = jsonObject.error_message;
                connectionStatusText.color = Color.red;
                
                startButton.interactable = false;
            }
        }
    }
}

/// <summary>
/// Field names must match the reply's JSON keys because JsonUtility maps by name; keys that are
/// absent keep their defaults.
/// </summary>
[System.Serializable]
public class ResponseMessage
{
    public bool success;
    public int error_code;
    public string error_message;
    public string PHPSESSID;

    public static ResponseMessage CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<ResponseMessage>(jsonString);
    }
}
