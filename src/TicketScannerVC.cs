/*
 * Scanner scene header. It shows the selected event's formatted date and name, and Back stops the
 * decoder when one is assigned before returning to SelectEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TicketScannerVC : MonoBehaviour
{
    public QRCodeDecodeController e_qrController;
    public Text eventText;

    void Start()
    {
        // Needs GameController.shared.selectedEvent to be set before this scene starts.
        eventText.text = GameController.shared.selectedEvent.datetime_formatted + " - " + GameController.shared.selectedEvent.name;
    }

    public void Back()
    {
        if (e_qrController!=null)
        {
            e_qrController.StopWork();
        }

        SceneManager.LoadScene("SelectEvent");
    }
}
