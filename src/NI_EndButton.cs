/*
 * Returns to the scene named MainMenu when the button is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NI_EndButton : MonoBehaviour
{
    public void OnClick()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
