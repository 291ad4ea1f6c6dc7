/*
 * Clears the linked DP_StopButton's stopFlg, the flag a stop click sets.
 */
using UnityEngine;

public class DP_StartButton : MonoBehaviour
{
    public GameObject dp_stopButton;

    public void OnClick()
    {
        dp_stopButton.GetComponent<DP_StopButton>().stopFlg = false;
    }
}
