/*
 * Loads the server's event list for the event-selection scene and passes the chosen event to
 * GameController. Start clears and disables the dropdown and the confirm button. A coroutine then
 * posts the session id with action ticket_events, and each returned event becomes a dropdown label
 * of its formatted date and name. ConfirmSelectedEvent finds the event whose label matches the
 * picked option, stores it as the shared selection and moves on through SelectEventVC.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TicketEvent : MonoBehaviour
{

    public Dropdown selectEventDropdown;
    public Button confirmButton;

    private Event selectedEvent;
    private EventList eventsArray; 

    void Start()
    {
        selectEventDropdown.ClearOptions();
        selectEventDropdown.interactable = false;

        confirmButton.interactable = false;

        // Confirm stays disabled until a successful reply, so events is filled before the button
        // can reach ConfirmSelectedEvent.
        selectedEvent = new Event();
        eventsArray = new EventList();

        StartCoroutine(LoadTicketEventsProcedure());
    }

    IEnumerator LoadTicketEventsProcedure()
    {

        string url = "https://" + GameController.shared.host + "/api/ticket.php";

        WWWForm form = new WWWForm();
        form.AddField("PHPSESSID", GameController.shared.PHPSESSID);
        form.AddField("action", "ticket_events");


        using UnityWebRequest www = UnityWebRequest.Post(url, form);

        yield return www.SendWebRequest();

        if (www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Form upload complete!");
            Debug.Log(www.downloadHandler.text);

            // JsonUtility cannot parse a top-level array, so the reply is wrapped first:
            // [{"name":"A"}] becomes {"events":[{"name":"A"}]}.
            eventsArray = JsonUtility.FromJson<EventList> ("{\"events\":" + www.downloadHandler.text + "}"); 
            
            List<string> items = new List<string>();  // dropdown items
            
            foreach(Event row in eventsArray.events) 
            {
                items.Add(row.datetime_formatted + " - " + row.name);
            }

            selectEventDropdown.AddOptions(items);
            selectEventDropdown.interactable = true;
            // An empty list leaves the dropdown enabled but confirm disabled.
            confirmButton.interactable = items.Count > 0;
        }
    }

    public void ConfirmSelectedEvent()
    {
        Debug.Log(selectEventDropdown.options[selectEventDropdown.value].text);
        // Matching is by label text, so when two events share a label the last one wins, and with
        // no match selectedEvent keeps its earlier value.
        foreach(Event row in eventsArray.events)
        {
            if( (row.datetime_formatted + " - " + row.name) == selectEventDropdown.options[selectEventDropdown.value].text)
            {
                selectedEvent = row;
            }
        }
        Debug.Log(selectedEvent.name + "::" + selectedEvent.date);

        GameController.shared.selectedEvent = selectedEvent;

        gameObject.GetComponent<SelectEventVC>().Confirm();
    }
}

/// <summary>
/// Wrapper that gives JsonUtility a named field to hold the array.
/// </summary>
[System.Serializable]
public class EventList
{
    public Event[] events;
}

[System.Serializable]
public class Event
{
    public int id;
    public int EventID;
    public string name;
    public string date;
    public string time;
    public string datetime_formatted;
}
