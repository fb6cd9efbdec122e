/*
 * Drives the ticket scanner. Decoded QR text that begins with TICKET: is split into a ticket id
 * and an optional signature. ShowInfo opens the info panel and starts a coroutine that posts the
 * session, ticket id, signature and the selected event's EventID to the ticket endpoint with
 * action use_ticket. The reply's order, price and discount fill the panel, and the status turns
 * green with OK or red with the server's message. HideInfo clears the panel and resets the decoder
 * for the next code. ticketId and sign carry the parsed values from OnCodeDetected to the request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class TicketManager : MonoBehaviour
{
    public QRCodeDecodeController e_qrController;
    public GameObject infoPanel;
    public Text infoText;
    public Text ticketIdValueText;
    public Text orderIdValueText;
    public Text priceValueText;
    public Text discountValueText;

    string ticketId;
    string orderId;
    string price;
    string discount;
    string sign;

    /// <summary>
    /// The panel starts hidden with empty fields; scanning begins at once.
    /// </summary>
    void Start()
    {
        infoPanel.SetActive(false);
        ticketIdValueText.text = "";
        orderIdValueText.text = "";
        priceValueText.text = "";
        discountValueText.text = "";
        
        infoText.text = "";
        infoText.color = Color.white;

        StartWork();
    }

    public void qrScanFinished(string dataText)
    {
        OnCodeDetected(dataText);
    }

    /// <summary>
    /// StartWork and StopWork do nothing when no decode controller is assigned.
    /// </summary>
    public void StartWork()
    {
        if (e_qrController!=null)
        {
            e_qrController.StartWork();
        }
    }

    public void StopWork()
    {
        if (e_qrController!=null)
        {
            e_qrController.StopWork();
        }
    }

    /// <summary>
    /// For "TICKET:123,SIGN:abc", parts is ["TICKET:123","SIGN:abc"], so ticketId is "123" and sign
    /// is "abc". For "TICKET:123" the second part is empty, so sign becomes "". Only the text
    /// between the first and second colon of each part is kept. Content not starting with TICKET:
    /// is ignored and leaves the panel unchanged.
    /// </summary>
    public void OnCodeDetected(string content)
    {
        if(content.StartsWith("TICKET:"))
        {
            string[] parts = content.Split(",");
            string[] partTicket = parts[0].Split(":");
            string[] partSign = (parts.Length > 1 ? parts[1] : "").Split(":");

            ticketId = partTicket[1];
            sign = partSign.Length > 1 ? partSign[1] : "";

            ShowInfo();
        }
    }

    public void ShowInfo()
    {
        infoPanel.SetActive(true);
        ticketIdValueText.text = ticketId;
        infoText.text = "Loading...";
        infoText.color = Color.white;

        StartCoroutine(UseTicketProcedure());
    }

    IEnumerator UseTicketProcedure()
    {

        string url = "https://" + GameController.shared.host + "/api/ticket.php";

        WWWForm form = new WWWForm();
        form.AddField("PHPSESSID", GameController.shared.PHPSESSID);
        form.AddField("action", "use_ticket");
        form.AddField("TicketID", ticketId);
        form.AddField("sign", sign);
        // Reads the event that the event-selection scene stored, so that scene must run before
        // scanning.
        form.AddField("EventID", GameController.shared.selectedEvent.EventID);

        using UnityWebRequest www = UnityWebRequest.Post(url, form);

        yield return www.SendWebRequest();

        // A network or HTTP failure is only logged, so the panel keeps showing Loading...
        if (www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Form upload complete!");
            Debug.Log(www.downloadHandler.text);
            UseTicketResponseMessage jsonObject = UseTicketResponseMessage.CreateFromJSON(www.downloadHandler.text);
            // Order, price and discount are shown from the reply whether success is true or false.
            orderId = jsonObject.OrderID;
            price = jsonObject.price;
            discount = jsonObject.discount;
            
            orderIdValueText.text = orderId;
            priceValueText.text = price;
            discountValueText.text = discount;
            
            if(jsonObject.success)
            {
                
                infoText.text = "OK";
                infoText.color = Color.green;
            }
            else
            {
                // Every error-code branch shows the server's error_message in the same way; all of
                // them end in red text.
                if(jsonObject.error_code == 4)
                {
                    infoText.text = jsonObject.error_message;
                }
                else if(jsonObject.error_code == 5)
                {
                    infoText.text = jsonObject.error_message;
                }
                else if(jsonObject.error_code == 6)
                {
                    infoText.text = jsonObject.error_message;
                }
                else
                {
                    infoText.text = jsonObject.error_message;
                }
                
                infoText.color = Color.red;
            }
        }
    }

    /// <summary>
    /// Returns the panel to the state Start set up, then resets the decoder so a new code can be
    /// read.
    /// </summary>
    public void HideInfo()
    {
        infoPanel.SetActive(false);
        ticketIdValueText.text = "";
        orderIdValueText.text = "";
        priceValueText.text = "";
        discountValueText.text = "";
        infoText.text = "";
        infoText.color = Color.white;

        if (e_qrController!=null)
        {
            e_qrController.Reset();
        }
    }
}

/// <summary>
/// JSON-mappable ticket record with ids and display names for the event, hall, sector, seat, order
/// and status.
/// </summary>
[System.Serializable]
public class Ticket
{
    public int TicketID;
    public string eventName;
    public int EventID;
    public string ticketHallName;
    public int TicketHallID;
    public string sectorName;
    public int SectorID;
    public string seatName;
    public int SeatID;
    public string orderName;
    public int OrderID;
    public string statusName;
    public int StatusID;
    public bool isUsed;
    public string signature;
}

/// <summary>
/// Shape of the use_ticket reply; ids, price and discount are strings and are shown as they are
/// sent.
/// </summary>
[System.Serializable]
public class UseTicketResponseMessage
{
    public bool success;
    public int error_code;
    public string error_message;
    public string message;
    public string TicketID;
    public string price;
    public string discount;
    public string OrderID;

    public static UseTicketResponseMessage CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<UseTicketResponseMessage>(jsonString);
    }
}
