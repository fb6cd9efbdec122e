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
    Domain selectedDomain;
    DomainList domainsArray;

    // Start is called before the first frame update
    void Start()
    {
        selectDomainDropdown.ClearOptions();
        // Both controls stay disabled until the list loads, and also if the request fails.
        selectDomainDropdown.interactable = false;
        confirmButton.interactable = false;
        selectedDomain = new Domain();
        domainsArray = new DomainList();

        StartCoroutine(LoadDomainProcedure());
    }

    IEnumerator LoadDomainProcedure()
    {
        string urlParam = "https://" + GameController.shared.host + "/api/domain.php";
        WWWForm form1 = new WWWForm();
        form1.AddField("PHPSESSID", GameController.shared.PHPSESSID);
        form1.AddField("action", "domains");

        using (UnityWebRequest www = UnityWebRequest.Post(urlParam, form1))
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
                string actualJson = www.downloadHandler.text;
                // JsonUtility cannot parse a top-level JSON array, so the bare array reply is
                // wrapped as {"domains":[...]} to fill DomainList.domains.
                domainsArray = JsonUtility.FromJson<DomainList>("{\"domains\":" + actualJson + "}");

                List<string> tList = new List<string>();
                foreach (Domain _d in domainsArray.domains) {
                    tList.Add(_d.name);
                }
                selectDomainDropdown.AddOptions(tList);
                selectDomainDropdown.interactable = true;
                confirmButton.interactable = tList.Count > 0;

            }

        }
    }

    public void ConfirmSelectedDomain()
    {
        Debug.Log(selectDomainDropdown.options[selectDomainDropdown.value].text);
        foreach (Domain _d in domainsArray.domains) {
            // Matches by display name, so with duplicate names the last one wins; with no match
            // the previous selection is kept.
            if (_d.name == selectDomainDropdown.options[selectDomainDropdown.value].text) {
                selectedDomain = _d;
            }
        }
        Debug.Log(selectedDomain.name);
        // This must be set before the coroutine starts, because the request reads DomainID from
        // here. It stays set even if the server rejects it.
        GameController.shared.selectedDomain = selectedDomain;
        StartCoroutine(ConfirmSelectedDomainProcedure());
    }

    IEnumerator ConfirmSelectedDomainProcedure()
    {
        string urlParam = "https://" + GameController.shared.host + "/api/domain.php";
        WWWForm form1 = new WWWForm();
        form1.AddField("PHPSESSID", GameController.shared.PHPSESSID);
        form1.AddField("DomainID", GameController.shared.selectedDomain.DomainID);
        form1.AddField("action", "set_domain");

        using (UnityWebRequest www = UnityWebRequest.Post(urlParam, form1))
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
                // On a failed request or success false, nothing moves on; only a log line is
                // written.
                if (info.success) {
                    // Requires a SelectDomainVC on the same GameObject.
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
