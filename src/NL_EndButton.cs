/*
 * Returns to the scene named MainMenu when the button is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NL_EndButton : MonoBehaviour
{
    public void OnClick()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
