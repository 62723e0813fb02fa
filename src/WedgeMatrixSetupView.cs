using System;
using UnityEngine;

/// <summary>
/// The wedge-matrix setup: wedges, shots per swing, best shots kept, carry or total and handedness.
/// </summary>
public class WedgeMatrixSetupView : MonoBehaviour
{
    public static WedgeMatrixSetupView Create()
    {
        throw new NotImplementedException("[improve]");
    }

    public void Init(IWedgeMatrixGameType gameType, JSONObject savedSetup)
    {
        throw new NotImplementedException("[improve]");
    }

    public void Show(bool show)
    {
        throw new NotImplementedException("[improve]");
    }

    public void BlockTarget(int index, bool block)
    {
        throw new NotImplementedException("[improve]");
    }

    public void Deinit()
    {
        throw new NotImplementedException("[improve]");
    }

    public void DestroyView()
    {
        throw new NotImplementedException("[improve]");
    }
}
