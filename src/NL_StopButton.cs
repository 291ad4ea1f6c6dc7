/*
 * Sets stopFlg on click; NL_MotionController.Update steps nothing while it is true.
 */
using Unity.VisualScripting;
using UnityEngine;

public class NL_StopButton : MonoBehaviour
{
    public bool stopFlg;

    public void OnClick()
    {
        stopFlg = true;
    }
}
