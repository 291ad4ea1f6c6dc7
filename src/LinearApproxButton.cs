/*
 * Flips the public linearFlg on each click; NL_MotionController reads it every frame to choose the
 * linear or sine restoring force.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LinearApproxButton : MonoBehaviour
{
    public bool linearFlg;

    public void OnClick()
    {
        if (linearFlg ==false)
        {
            linearFlg = true;
        }else{
            linearFlg = false;
        }
    }
}
