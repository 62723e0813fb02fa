using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The bag-mapping panel that shows the current club and shot, with delete and replay buttons.
/// </summary>
public class BagMappingPointInfoView : MonoBehaviour
{
    public UnityEvent OnDeleteButtonClick = new UnityEvent();
    public UnityEvent OnReplayButtonClick = new UnityEvent();

    public static BagMappingPointInfoView Create()
    {
        throw new NotImplementedException("[improve]");
    }

    public void ShowButtons(bool show)
    {
        throw new NotImplementedException("[improve]");
    }

    public void UpdateInfo(int pointNumber, int pointsCount, int currentShot, int maxShots, string clubName)
    {
        throw new NotImplementedException("[improve]");
    }
}
