/*
 * Loads the scene named DoublePendulum2 when the button is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DP_SceneTransition : MonoBehaviour
{
    public void OnClick()
    {
        SceneManager.LoadScene("DoublePendulum2");
    }
}
