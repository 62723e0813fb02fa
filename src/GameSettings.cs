using System;
using Security;
using UnityEngine;

/// <summary>
/// The in-game settings: handedness (passed on to the launch monitor), main distance total or carry (the dispersion
/// circles follow it), spin axis instead of side spin, centre line, dispersion circles and ground condition.
/// </summary>
public class GameSettings : MonoBehaviour
{
    public Action<bool> OnMainDistanceSettingChanged;
    public Action<bool> OnBallSpinSettingChanged;

    [SerializeField] private GameObject _centerline;

    public bool IsHandnessLefty { get; private set; }
    public bool IsSpinAxisActive { get; private set; }
    public bool IsCenterlineEnabled { get; private set; }
    public bool DispersionCirclesEnabled { get; private set; }
    public bool IsDispersionDistanceTotal { get; private set; } = true;
    public bool IsGroundSuperSoft { get; private set; }

    public void UpdateHandnessValue(bool isLefty)
    {
        IsHandnessLefty = isLefty;
        SecurityWrapperService.Instance.SetHandedness(isLefty);
    }

    public void SetDistanceToTotal(bool isTotal)
    {
        IsDispersionDistanceTotal = isTotal;
        OnMainDistanceSettingChanged?.Invoke(isTotal);
    }

    public void SetSpinAxisOption(bool isActive)
    {
        IsSpinAxisActive = isActive;
        OnBallSpinSettingChanged?.Invoke(isActive);
    }

    /// <summary>enable: whether the mode allows the centre line; isOn: the user's choice, kept either way.</summary>
    public void EnableCenterline(bool enable, bool isOn)
    {
        IsCenterlineEnabled = isOn;
        _centerline.SetActive(enable && isOn);
    }

    /// <summary>On super-soft ground the ball stops where it lands.</summary>
    public void SetGroundConditionSuperSoft(bool superSoft, GrassManager.GrassType grassType)
    {
        IsGroundSuperSoft = superSoft;
        GrassManager.instance.CurrentGrassType = grassType;
    }
}
