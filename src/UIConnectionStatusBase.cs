using UnityEngine;

/// <summary>
/// Base of the launch-monitor connection indicators: one callback per connection state.
/// </summary>
public abstract class UIConnectionStatusBase : MonoBehaviour
{
    [SerializeField] protected Color connectedColor;
    [SerializeField] protected Color notConnectedColor;
    [SerializeField] protected Color licenseCheckingColor;

    protected abstract void UpdateDiscoveringState();
    protected abstract void UpdateConnectedState();
    protected abstract void UpdateLicenseCheckingState();
    protected abstract void UpdateNotConnectedState();
}
