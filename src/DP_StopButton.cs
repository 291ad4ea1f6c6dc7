/*
 * Sets the public stopFlg to true on click; DP_StartButton clears it again.
 */
using Unity.VisualScripting;
using UnityEngine;

public class DP_StopButton : MonoBehaviour
{
    public bool stopFlg;

    public void OnClick()
    {
        stopFlg = true;
    }
}
