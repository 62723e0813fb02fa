using System;
using UnityEngine.UI;

/// <summary>
/// A difficulty toggle of the challenge settings; raises OnToggleValueChangedEvent whenever it is switched.
/// </summary>
public class CustomDifficultyToggle : Toggle
{
    public int Difficulty { get; set; }

    public event Action OnToggleValueChangedEvent;

    protected override void Awake()
    {
        base.Awake();
        onValueChanged.AddListener(isOn => OnToggleValueChangedEvent?.Invoke());
    }
}
