/*
 * Button handler that opens the SelectDomain scene from the home screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeVC : MonoBehaviour
{
    public void Play()
    {
        SceneManager.LoadScene("SelectDomain");
    }
}
