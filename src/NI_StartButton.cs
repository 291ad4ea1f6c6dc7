/*
 * Clears NI_StopButton's stopFlg so that NI_MotionController.Update resumes stepping.
 */
using UnityEngine;

public class NI_StartButton : MonoBehaviour
{
    public GameObject ni_stopButton;

    public void OnClick()
    {
        ni_stopButton.GetComponent<NI_StopButton>().stopFlg = false;
    }
}
