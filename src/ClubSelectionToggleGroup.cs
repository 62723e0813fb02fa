/*
 * Keeps at most one ClubSelectionToggle active: a toggle turning on deselects the previous one,
 * and a toggle turning off clears itself.
 */
using UnityEngine;

public class ClubSelectionToggleGroup : MonoBehaviour
{
    #region Private Fields

    private ClubSelectionToggle _activeToggle;

    #endregion

    #region Public Methods

    public void OnToggled(ClubSelectionToggle toggle, bool toState)
    {
        if (!toState && toggle == _activeToggle)
        {
            _activeToggle = null;
            return;
        }
        if (_activeToggle != null) _activeToggle.SelectButton(false);
        _activeToggle = toggle;
    }

    #endregion
}
