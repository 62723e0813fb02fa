using System;
using UnityEngine;

/// <summary>
/// The in-game settings panel: handedness, main distance, spin axis, centre line, dispersion circles and ground
/// condition.
/// </summary>
public class GameSettings : MonoBehaviour
{
    public Action<bool> OnMainDistanceSettingChanged;
    public Action<bool> OnBallSpinSettingChanged;

    public bool IsHandnessLefty { get; private set; }
    public bool IsSpinAxisActive { get; private set; }
    public bool IsCenterlineEnabled { get; private set; }
    public bool DispersionCirclesEnabled { get; private set; }
    public bool IsDispersionDistanceTotal { get; private set; }

    public void UpdateHandnessValue(bool isLefty)
    {
        throw new NotImplementedException("[range]");
    }

    public void SetDistanceToTotal(bool isTotal)
    {
        throw new NotImplementedException("[range]");
    }

    public void SetSpinAxisOption(bool isActive)
    {
        throw new NotImplementedException("[range]");
    }

    public void EnableCenterline(bool enable, bool isOn)
    {
        throw new NotImplementedException("[range]");
    }

    public void SetGroundConditionSuperSoft(bool superSoft, GrassManager.GrassType grassType)
    {
        throw new NotImplementedException("[range]");
    }
}
