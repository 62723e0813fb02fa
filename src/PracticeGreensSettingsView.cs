using System;
using UnityEngine;

/// <summary>
/// The practice greens' settings panel: target and distance.
/// </summary>
public class PracticeGreensSettingsView : MonoBehaviour
{
    public void Show()
    {
        throw new NotImplementedException("[practice]");
    }

    public void Hide()
    {
        throw new NotImplementedException("[practice]");
    }
}
