/*
 * Shows connection status as a device icon ringed by a circular fill. Each overridden state hook
 * plays an animator state, animates the ring toward that state's color along a shared curve, and
 * tints the icon black while not connected or discovering and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays connection status with device icon.
/// </summary>
public class UIConnectionStatusDevice : UIConnectionStatusBase
{
    [SerializeField]
    private Image                       _deviceBackground;
    [SerializeField]
    private Image                       _deviceIcon;
    [SerializeField]
    private Animator                    _animator;
    [SerializeField]
    private AnimationCurve              _fillCurve;
    [SerializeField]
    private CircularFillImage           _circularFill;

    /// <summary>
    /// Names of states in the controller driven by _animator; they must match those state names
    /// exactly.
    /// </summary>
    string NormalState = "Normal";
    string DiscoveringState = "Discovering";

    protected override void UpdateDiscoveringState()
    {
        // Only the animator state sets discovering apart from not connected, which uses the same
        // fill color and icon tint.
        _animator.Play( DiscoveringState );
        _circularFill.PlayFillAnimation( notConnectedColor, _fillCurve );
        _deviceIcon.color = Color.black;
    }

    protected override void UpdateConnectedState()
    {
        _animator.Play( NormalState );
        _circularFill.PlayFillAnimation( connectedColor, _fillCurve );
        _deviceIcon.color = Color.white;
    }

    protected override void UpdateLicenseCheckingState()
    {
        _animator.Play( NormalState );
        _circularFill.PlayFillAnimation( licenseCheckingColor, _fillCurve );
        _deviceIcon.color = Color.white;
    }

    protected override void UpdateNotConnectedState()
    {
        _animator.Play( NormalState );
        _circularFill.PlayFillAnimation( notConnectedColor, _fillCurve );
        _deviceIcon.color = Color.black;
    }
}
