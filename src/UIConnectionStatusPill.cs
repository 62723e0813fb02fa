/*
 * Shows connection status as a pill with a text label and a two-sided fill. Each overridden state
 * hook sets the label and animates the fill toward that state's color along a shared curve. Only
 * the connected state reads outside data, asking the security wrapper service which connection
 * type is active.
 */
using UnityEngine;
using UnityEngine.UI;
using DalviRelWrapper;
using Security;

/// <summary>
/// Displays connection status in a 'pill' style button.
/// </summary>
public class UIConnectionStatusPill : UIConnectionStatusBase
{
    /// <summary>
    /// Labels for the connected state, chosen by the active connection type; the generic one covers
    /// any type not matched in GetConnectionType.
    /// </summary>
    private const string DirectMode         = "DIRECT MODE";
    private const string NetworkMode        = "NETWORK MODE";
    private const string UsbMode            = "USB MODE";
    private const string UnknownMode        = "CONNECTED";

    private const string NotConnectedLabel  = "NOT CONNECTED";
    private const string DiscoveringLabel   = "DISCOVERING...";
    private const string LicenseCheckLabel  = "PLEASE WAIT";

    [SerializeField]
    private Image                       _pillBackground;
    [SerializeField]
    private Text                        _connStatusText;
    [SerializeField]
    private AnimationCurve              _fillCurve;
    [SerializeField]
    private TwoSidesFillImage           _fillImage;


    protected override void UpdateDiscoveringState()
    {
        _connStatusText.text = DiscoveringLabel;
        _fillImage.PlayFillAnimation( notConnectedColor, _fillCurve );
    }

    protected override void UpdateConnectedState()
    {
        // The label is looked up each time the connected state is shown, so it reflects the
        // connection type at that moment.
        _connStatusText.text = GetConnectionType();
        _fillImage.PlayFillAnimation( connectedColor, _fillCurve );
    }

    protected override void UpdateLicenseCheckingState()
    {
        _connStatusText.text = LicenseCheckLabel;
        _fillImage.PlayFillAnimation( licenseCheckingColor, _fillCurve );
    }

    protected override void UpdateNotConnectedState()
    {
        _connStatusText.text = NotConnectedLabel;
        _fillImage.PlayFillAnimation( notConnectedColor, _fillCurve );
    }

    private string GetConnectionType()
    {
        switch(SecurityWrapperService.Instance.ConnectionType)
        {
            case RIPEBoxConnectionType.RIPE_BOX_CONNECTION_DIRECT_MODE:
                return DirectMode;
            case RIPEBoxConnectionType.RIPE_BOX_CONNECTION_NETWORK_MODE:
                return NetworkMode;
            case RIPEBoxConnectionType.RIPE_BOX_CONNECTION_USB_MODE:
                return UsbMode;
        }

        // Any other connection type value falls through to the generic connected label, so the
        // pill never shows an empty label.
        return UnknownMode;
    }
}
