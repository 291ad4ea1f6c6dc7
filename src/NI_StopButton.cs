/*
 * Sets stopFlg on click; NI_MotionController.Update steps nothing while it is true, and
 * ToggleGroup1 also calls it.
 */
using Unity.VisualScripting;
using UnityEngine;

public class NI_StopButton : MonoBehaviour
{
    public bool stopFlg;

    public void OnClick()
    {
        stopFlg = true;
    }
}
