/*
 * Calls NL_MotionController.Start again, which pauses the run, rereads the inputs and restarts
 * from t = 0.
 */
using UnityEngine;

public class NL_ResetButton : MonoBehaviour
{
    public GameObject nl_motionController;

    public void OnClick()
    {
        nl_motionController.GetComponent<NL_MotionController>().Start();
    }
}
