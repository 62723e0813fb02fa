/*
 * Shows the connection state as a coloured spinner with a text label, through one override for
 * each state of the base class. The not-connected, discovering and license-checking overrides
 * first stop any pending hide timer, then set the spinner's visibility, colour and position and
 * the label's text. The connected override hides the spinner and starts a coroutine that clears
 * the view after five seconds, using the same reset as disabling.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIConnectionStatusDot : UIConnectionStatusBase
{
    private const string connectedLabel = "CONNECTED";
    private const string disConnectedLabel = "NOT CONNECTED";
    private const string searchingLabel = "LOOKING FOR CONNECTION...";
    private const string checkingLicenseLabel = "CHECKING LICENSE FILES...";
    /// <summary>
    /// These are x positions for the spinner parent, used only in the two states where the spinner
    /// is shown.
    /// </summary>
    private const int LookingOffset = -220;
    private const int CheckingLicenseOffset = -200;

    public GameObject spinSprite;
    public Text connectionLabel;
    public RectTransform spinParentTransform;

    private Color _darkGreyColor = new Color(.1f,.1f,.1f,1);
    private Color _darkRedColor = new Color(218f / 255, 54f / 255, 39f / 255, 1f);

    /// <summary>
    /// Cached once so every connected event reuses the same five-second wait.
    /// </summary>
    private readonly WaitForSeconds _disappearWait = new WaitForSeconds(5);
    private Coroutine _disappearCoroutine;

    private void Start() {
        SetActiveSpine(false);
        connectionLabel.text = disConnectedLabel;
    }

    private void OnDisable() {
        SetActiveSpine(false);        
        connectionLabel.text = string.Empty;
        
        // This also ends a running DisappearView, so the handle is cleared as well.
        StopAllCoroutines();
        _disappearCoroutine = null;
    }

    private void SetActiveSpine(bool active) {
        // When the spinner is shown, the label moves 25 units right to leave room for it; when
        // hidden, the label returns to x = 0.
        connectionLabel.rectTransform.anchoredPosition = new Vector2(!active ? 0 : 25, 0);
        spinSprite.transform.localEulerAngles = Vector3.zero;
        spinSprite.SetActive(active);
    }
    
    protected override void UpdateNotConnectedState() {
        // Stops a pending hide so that the new state is not blanked five seconds after an earlier
        // connect.
        if(_disappearCoroutine != null)
            StopCoroutine(_disappearCoroutine);
        
        SetActiveSpine(false);
        spinSprite.GetComponent<Image>().color = _darkRedColor;
        connectionLabel.color = _darkRedColor;
        connectionLabel.text = disConnectedLabel;
    }
    
    protected override void UpdateDiscoveringState() {
        if (_disappearCoroutine != null)
            StopCoroutine(_disappearCoroutine);
        
        SetActiveSpine(true);
        spinSprite.GetComponent<Image>().color = new Color(168f / 255, 1, 30f / 255f);
        spinParentTransform.anchoredPosition = new Vector2(LookingOffset, 0);
        connectionLabel.color = _darkGreyColor;
        connectionLabel.text = searchingLabel;
    }

    protected override void UpdateLicenseCheckingState() {
        if (_disappearCoroutine != null)
            StopCoroutine(_disappearCoroutine);
        
        SetActiveSpine(true);
        spinSprite.GetComponent<Image>().color = Color.yellow;
        spinParentTransform.anchoredPosition = new Vector2(CheckingLicenseOffset, 0);
        connectionLabel.color = _darkGreyColor;
        connectionLabel.text = checkingLicenseLabel;       
    }

    protected override void UpdateConnectedState() {
        SetActiveSpine(false);
        connectionLabel.color = _darkGreyColor;
        connectionLabel.text = connectedLabel;

        _disappearCoroutine = StartCoroutine(DisappearView());
    }

    private IEnumerator DisappearView() {
        yield return _disappearWait;
        //hide dot info
        OnDisable();
    }
}
