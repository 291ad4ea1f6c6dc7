/*
 * Quits the application when clicked; Unity ignores Application.Quit inside the editor.
 */
using UnityEngine;

public class AppEndButton : MonoBehaviour
{
    public void OnClick()
    {
        Application.Quit();
    }
}
