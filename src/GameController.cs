/*
 * Holds the connection settings, the session and the chosen domain and event in one instance that
 * outlives scene loads. Awake keeps the first instance and destroys later duplicates, so every
 * scene reaches the same state through shared. Save writes the settings and session as JSON to
 * playerInfo.dat under the persistent data path. Load reads that file back. The selected domain
 * and event are not written.
 */
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public static GameController shared;

    public string host = "";
    public string login = "";
    public string password = "";
    public string PHPSESSID = "";
    public bool isLoggedIn;

    public Domain selectedDomain;
    public Event selectedEvent;
    
    void Awake()
    {
        if(shared == null)
        {
            DontDestroyOnLoad(gameObject);
            shared = this;
        }
        else if (shared != this)
        {
            Destroy(gameObject);
        }
    }

    public void Save()
    {
        PlayerData data = new PlayerData();
        data.host = host;
        data.login = login;
        data.password = password;
        data.PHPSESSID = PHPSESSID;
        data.isLoggedIn = isLoggedIn;
        File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson(data));
    }

    public void Load()
    {
        if(File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            PlayerData data;
            try
            {
                data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));
            }
            catch (System.ArgumentException)
            {
                return;
            }
            if (data == null)
            {
                return;
            }
            host = data.host;
            login = data.login;
            password = data.password;
            PHPSESSID = data.PHPSESSID;
            isLoggedIn = data.isLoggedIn;
        }
    }
}

/// <summary>
/// The field names become the saved JSON keys, so renaming one makes its stored value load as the
/// default.
/// </summary>
[System.Serializable]
class PlayerData
{
    public string host;
    public string login;
    public string password;
    public string PHPSESSID;
    public bool isLoggedIn;
}
