using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The wedge-matrix panel that shows the current club, swing and shot, with delete and replay buttons.
/// </summary>
public class WedgeMatrixPointInfoView : MonoBehaviour
{
    public UnityEvent OnDeleteButtonClick = new UnityEvent();
    public UnityEvent OnReplayButtonClick = new UnityEvent();

    public static WedgeMatrixPointInfoView Create()
    {
        throw new NotImplementedException("[improve]");
    }

    public void ShowButtons(bool show)
    {
        throw new NotImplementedException("[improve]");
    }

    public void UpdateInfo(int pointNumber, int pointsCount, SwingTypes swingType, int currentShot, int maxShots, string clubName)
    {
        throw new NotImplementedException("[improve]");
    }
}
