/*
 * Loads the scene named NumericalIntegral when the button is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NI_SceneTransition : MonoBehaviour
{
    public void OnClick()
    {
        SceneManager.LoadScene("NumericalIntegral");
    }
}
