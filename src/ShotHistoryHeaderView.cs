/*
 * Shows a club group's header (name, swing type, dispersion and color) with the collapse and
 * select-all buttons. Each button flips a local flag, updates its own label and reports the new
 * state through its action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShotHistoryHeaderView : MonoBehaviour
{
    [SerializeField] private Text _clubNameLabel;
    [SerializeField] private Text _swingTypeLabel;
    [SerializeField] private Text _dispersionLabel;

    [SerializeField] private Text _selectAllButtonLabel;
    [SerializeField] private Text _collapseButtonLabel;

    [SerializeField] private Image _clubColorImage;

    public Action<bool> OnCollapseButtonClickEvent;
    public Action<bool> OnSelectAllButtonClickEvent;

    private const string SelectAllButtonName = "SELECT ALL";
    private const string DeselectAllButtonName = "DESELECT ALL";

    private const string CollapsedButtonLabel = "SHOW DETAILS";
    private const string NotCollapsedButtonLabel = "SHOW AVERAGE ONLY";

    private bool _isShotsCollapsed = false;
    public bool IsShotsCollapsed => _isShotsCollapsed;

    private bool _isSelectedAll = false;

    public void UpdateItem(string clubName, string dispersionString, Color clubColor, SwingTypes swingType)
    {
        _clubNameLabel.text = clubName;
        // Empty for a full swing, otherwise text such as "(X SWING)".
        _swingTypeLabel.text = swingType == SwingTypes.Full ? "" : $"({SwingTypesExtensions.GetSwingTypeString(swingType)}{(swingType == SwingTypes.Full ? "" : " SWING")})";
        _dispersionLabel.text = dispersionString;
        _clubColorImage.color = clubColor;

        // The labels are refreshed from the current flags; UpdateItem does not reset them.
        UpdateSelectAllButtonLabel();
        UpdateCollapseButtonLabel();
    }

    public void OnCollapseButtonClick()
    {
        // Collapsing or expanding always drops the select-all state back to "SELECT ALL" before
        // the collapse flag flips.
        _isSelectedAll = false;
        UpdateSelectAllButtonLabel();

        _isShotsCollapsed = !_isShotsCollapsed;
        UpdateCollapseButtonLabel();

        // Listeners receive the new state, so true means only the average is shown.
        OnCollapseButtonClickEvent?.Invoke(_isShotsCollapsed);
    }

    public void OnSelectAllButtonClick()
    {
        // Each click alternates, so the action receives true, then false, and so on.
        _isSelectedAll = !_isSelectedAll;
        UpdateSelectAllButtonLabel();
        OnSelectAllButtonClickEvent?.Invoke(_isSelectedAll);
    }

    private void UpdateCollapseButtonLabel()
    {
        _collapseButtonLabel.text = !_isShotsCollapsed ? NotCollapsedButtonLabel : CollapsedButtonLabel;
    }

    private void UpdateSelectAllButtonLabel()
    {
        _selectAllButtonLabel.text = !_isSelectedAll ? SelectAllButtonName : DeselectAllButtonName;
    }
}
