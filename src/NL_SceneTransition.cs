/*
 * Loads the scene named Nonlinear when the button is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NL_SceneTransition : MonoBehaviour
{
    public void OnClick()
    {
        SceneManager.LoadScene("Nonlinear");
    }
}
