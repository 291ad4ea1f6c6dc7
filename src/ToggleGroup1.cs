/*
 * Pauses the NI simulation through its NI_StopButton, then stores in calcMode the name of a toggle
 * in the list that is on; if several are on the last one wins, and if none is on calcMode keeps
 * its old value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToggleGroup1 : MonoBehaviour
{
    [SerializeField]
    private List<Toggle> toggles;

    public string calcMode;

    public GameObject ni_stopButton;

    public void OnClickToggle()
    {
        ni_stopButton.GetComponent<NI_StopButton>().OnClick();
        if (ni_stopButton.GetComponent<NI_StopButton>().stopFlg == true)
        {
            foreach (var toggle in toggles)
            {
                if (toggle.isOn)
                {
                    calcMode = toggle.name;
                }
            }
        }
    }
}
