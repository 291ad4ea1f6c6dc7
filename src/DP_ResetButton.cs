/*
 * Calls Start again on the linked object's DP_MotionController component when clicked.
 */
using UnityEngine;

public class DP_ResetButton : MonoBehaviour
{
    public GameObject dp_motionController;

    public void OnClick()
    {
        dp_motionController.GetComponent<DP_MotionController>().Start();
    }
}
