using Security;
using UnityEngine;

/// <summary>
/// Base of the launch-monitor connection indicators: one callback per connection state. It follows the device each
/// frame and calls the matching callback on the first frame after it is enabled and whenever the state changes.
/// </summary>
public abstract class UIConnectionStatusBase : MonoBehaviour
{
    private enum State
    {
        Unknown,
        Discovering,
        Connected,
        LicenseChecking,
        NotConnected
    }

    [SerializeField] protected Color connectedColor = new Color(0.2f, 0.8f, 0.2f, 1f);
    [SerializeField] protected Color notConnectedColor = new Color(0.85f, 0.2f, 0.15f, 1f);
    [SerializeField] protected Color licenseCheckingColor = new Color(1f, 0.8f, 0f, 1f);

    private State _state;

    protected abstract void UpdateDiscoveringState();
    protected abstract void UpdateConnectedState();
    protected abstract void UpdateLicenseCheckingState();
    protected abstract void UpdateNotConnectedState();

    // The subclasses may have their own Start and OnDisable, so the base works from OnEnable and Update.
    private void OnEnable()
    {
        _state = State.Unknown;
    }

    private void Update()
    {
        State state = DeviceState();
        if (state == _state) return;
        _state = state;

        switch (state)
        {
            case State.Discovering:
                UpdateDiscoveringState();
                break;
            case State.Connected:
                UpdateConnectedState();
                break;
            case State.LicenseChecking:
                UpdateLicenseCheckingState();
                break;
            default:
                UpdateNotConnectedState();
                break;
        }
    }

    // While the device connects it reads its licence files.
    private static State DeviceState()
    {
        switch (SecurityWrapperService.Instance.ConnectionState)
        {
            case SecurityWrapperService.ConnectionStateType.Discovering:
                return State.Discovering;
            case SecurityWrapperService.ConnectionStateType.Connecting:
                return State.LicenseChecking;
            case SecurityWrapperService.ConnectionStateType.Connected:
                return State.Connected;
            default:
                return State.NotConnected;
        }
    }
}
