/*
 * Loads the domain list from the server into a dropdown. When the user confirms a choice, it
 * stores that domain in GameController.shared and asks the server to set it for the session. Start
 * disables the controls and starts loading, and the parsed reply fills domainsArray, which
 * ConfirmSelectedDomain later searches by the dropdown's label. A successful set_domain reply
 * hands control to the SelectDomainVC on the same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;

public class AdminDomain : MonoBehaviour
{
    public Dropdown selectDomainDropdown;
    public Button confirmButton;
    /// <summary>
    /// Keeps its previous value, at first an empty Domain, when no dropdown label matches, and that
    /// value is what gets stored and sent.
    /// </summary>
    Domain selectedDomain;
    DomainList domainsArray;

    // Start is called before the first frame update
    void Start()
    {
        // The controls stay disabled until the domain list has arrived, so nothing can be
        // confirmed against an empty list.
        selectDomainDropdown.ClearOptions();
        selectDomainDropdown.interactable = false;
        confirmButton.interactable = false;
        selectedDomain = new Domain();
        domainsArray = new DomainList();

        StartCoroutine(LoadDomainProcedure());
    }

    IEnumerator LoadDomainProcedure()
    {
        string url = "https://" + GameController.shared.host + "/api/domain.php";
        WWWForm form = new WWWForm();
        form.AddField("PHPSESSID", GameController.shared.PHPSESSID);
        form.AddField("action", "domains");

        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("Form upload complete!");
                Debug.Log(www.downloadHandler.text);
                // JsonUtility cannot parse a bare top-level array, so a reply such as
                // [{"id":1,"DomainID":5,"name":"A"}] is wrapped as {"domains":[...]} to fill
                // DomainList.domains.
                domainsArray = JsonUtility.FromJson<DomainList>("{\"domains\":" + www.downloadHandler.text + "}");

                List<string> items = new List<string>();
                foreach (Domain domain in domainsArray.domains) {
                    items.Add(domain.name);
                }
                selectDomainDropdown.AddOptions(items);
                selectDomainDropdown.interactable = true;
                // If the server returns no domains, the confirm button stays disabled.
                confirmButton.interactable = items.Count > 0;

            }

        }
    }

    public void ConfirmSelectedDomain()
    {
        Debug.Log(selectDomainDropdown.options[selectDomainDropdown.value].text);
        // Matches by display name, so if several domains share a name, the last one in the list
        // wins.
        foreach (Domain domain in domainsArray.domains) {
            if (domain.name == selectDomainDropdown.options[selectDomainDropdown.value].text) {
                selectedDomain = domain;
            }
        }
        Debug.Log(selectedDomain.name);
        GameController.shared.selectedDomain = selectedDomain;
        StartCoroutine(ConfirmSelectedDomainProcedure());
    }

    IEnumerator ConfirmSelectedDomainProcedure()
    {
        string url = "https://" + GameController.shared.host + "/api/domain.php";
        WWWForm form = new WWWForm();
        form.AddField("PHPSESSID", GameController.shared.PHPSESSID);
        // The server receives the DomainID field of the chosen domain, not its id.
        form.AddField("DomainID", GameController.shared.selectedDomain.DomainID);
        form.AddField("action", "set_domain");

        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("Form upload complete!");
                Debug.Log(www.downloadHandler.text);
                ResponseMessage info = ResponseMessage.CreateFromJSON(www.downloadHandler.text);
                if (info.success) {
                    // Needs a SelectDomainVC component on this same GameObject.
                    gameObject.GetComponent<SelectDomainVC>().Confirm();
                }
            }

        }
    }

}

[System.Serializable]
public class DomainList 
{
    public Domain[] domains;
}

[System.Serializable]
public class Domain {
    public int id;
    public int DomainID;
    public string name;
}
