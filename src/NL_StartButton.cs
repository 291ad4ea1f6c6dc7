/*
 * Clears NL_StopButton's stopFlg so that NL_MotionController.Update resumes stepping.
 */
using UnityEngine;

public class NL_StartButton : MonoBehaviour
{
    public GameObject nl_stopButton;

    public void OnClick()
    {
        nl_stopButton.GetComponent<NL_StopButton>().stopFlg = false;
    }
}
