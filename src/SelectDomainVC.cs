/*
 * Navigation handlers: Confirm opens the SelectEvent scene and Back returns to the Home scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectDomainVC : MonoBehaviour
{
    public void Confirm()
    {
        SceneManager.LoadScene("SelectEvent");
    }

    public void Back()
    {
        SceneManager.LoadScene("Home");
    }
}
