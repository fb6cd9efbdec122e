/*
 * Navigation handlers: Confirm opens the TicketScanner scene and Back returns to the SelectDomain
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectEventVC : MonoBehaviour
{
    public void Confirm()
    {
        SceneManager.LoadScene("TicketScanner");
    }

    public void Back()
    {
        SceneManager.LoadScene("SelectDomain");
    }
}
