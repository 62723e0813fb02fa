/*
 * Sets a popup's header and message, places it over the calling object and hides it when a
 * countdown expires. Show fills the texts and starts the countdown, the owner must call Update
 * each frame to run it down, and Hide closes the popup and marks the countdown as expired.
 */
using System;
using UnityEngine;

[Serializable]
public class UpgradeRequiredWindowData
{
    public UpgradeRequiredWindowUI Ui;

    private float _delayTime;
    private bool _isHidden;

    private const string DefaultDisconnectedHeader = "HARDWARE REQUIRED";
    private const string DefaultDisconnectedMessage = "Please Connect Your DalviRel Unit";
    private const string DefaultConnectedHeader = "UPGRADE REQUIRED";
    private const string DefaultConnectedMessage = "You must upgrade to the Premium Package in order to access this area of the software.";

    public void Show(GameObject callerObject, string header = null, string message = null, float delay = 3.0f)
    {
        _isHidden = false;
        
        // Explicit text wins; otherwise the security service's connection state picks one of the
        // two defaults.
        if (header != null)
        {
            Ui.Header.text = header;
        }
        else if (Security.SecurityWrapperService.Instance.IsConnected)
        {
            Ui.Header.text = DefaultConnectedHeader;
        }
        else
        {
            Ui.Header.text = DefaultDisconnectedHeader;
        }

        if (message != null)
        {
            Ui.WarningText.text = message;
        }
        else if (Security.SecurityWrapperService.Instance.IsConnected)
        {
            Ui.WarningText.text = DefaultConnectedMessage;
        }
        else
        {
            Ui.WarningText.text = DefaultDisconnectedMessage;
        }

        // Without a caller the root stays inactive; UI elements are anchored at their rect's
        // center rather than at their pivot.
        if (callerObject != null)
        {
            Vector3 callerLocation = callerObject.transform.position;
            RectTransform rectTransform = callerObject.transform as RectTransform;
            if (rectTransform != null)
            {
                callerLocation = rectTransform.TransformPoint(rectTransform.rect.center);
            }

            Ui.Root.SetActive(true);
            Ui.Origin.position = callerLocation;
        }

        // A zero or negative delay keeps the old countdown, which after Hide is already -0.1, so
        // the next Update hides the window again.
        if (delay > 0.0f)
            _delayTime = delay;
    }

    public void Hide()
    {
        _isHidden = true;
        Ui.Root.SetActive(false);
        Ui.Origin.position = Vector3.zero;
        _delayTime = -0.1f;
    }

    public void Update()
    {
        // With a delay of 3 and 60 frames per second, this goes negative after about 180 calls.
        _delayTime -= Time.deltaTime;
        if (_delayTime < 0
            && !_isHidden)
            Hide();
    }
}
