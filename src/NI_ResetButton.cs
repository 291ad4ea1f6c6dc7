/*
 * Calls NI_MotionController.Start again, which pauses the run, rereads the inputs and restarts
 * from t = 0.
 */
using UnityEngine;

public class NI_ResetButton : MonoBehaviour
{
    public GameObject ni_motionController;

    public void OnClick()
    {
        ni_motionController.GetComponent<NI_MotionController>().Start();
    }
}
