/*
 * Stores in calcMode the name of the last toggle in the list that is on; with none on, calcMode
 * keeps its previous value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToggleGroup2 : MonoBehaviour
{
    [SerializeField]
    private List<Toggle> toggles;

    public string calcMode;

    public void OnClickToggle()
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
