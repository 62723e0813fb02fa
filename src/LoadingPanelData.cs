/*
 * Toggles the loading panel's GameObject on and off, logging each time it is shown.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadingPanelData
{
    public LoadingPanelUi LoadingPanelUi;

    public void Show()
    {
        Debug.Log("Show Loading screen");
        LoadingPanelUi.gameObject.SetActive(true);
    }

    public void Hide()
    {
        LoadingPanelUi.gameObject.SetActive(false);
    }
}
