using System;
using UnityEngine;

/// <summary>
/// The bag-mapping setup: clubs, shots per club, best shots kept, intended gap, tolerance and handedness.
/// </summary>
public class BagMappingSetupView : MonoBehaviour
{
    public static BagMappingSetupView Create()
    {
        throw new NotImplementedException("[improve]");
    }

    public void Init(IBagMappingGameType gameType, JSONObject savedSetup)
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
