/*
 * Turns the horizontal and vertical head angles into rotations and offsets for the overview
 * graphic, mirroring the horizontal angle for left-handed players.
 */
using System;
using UnityEngine;

[Serializable]
public class ClubDataOverViewGraphicView : ClubDataGraphicBase
{
    #region FIELDS

    [SerializeField] private Transform[] _levelsForOtOooverview;
    [SerializeField] private Transform[] _backgroundCartesian;
    [SerializeField] private Transform[] _foregroundCartesian;
    [SerializeField] private RectTransform[] _movableAxisCartesian;

    #endregion

    #region METHODS

    public void UpdateView(float headX, float headY, bool isLefty)
    {
        foreach (var c in _levelsForOtOooverview)
        {
            // For right-handed players, headX of 10 gives a z rotation of 170 degrees; for
            // left-handed players it gives 190.
            c.localRotation = Quaternion.Euler(0, 0, !isLefty ? 180 - headX : 180 + headX);
        }

        // The club also tilts around x by the negated headY, on top of the same z rotation as the
        // level elements.
        _activeClub.localRotation = Quaternion.Euler(-headY, 0, !isLefty ? 180 - headX : 180 + headX);

        foreach (var c in _backgroundCartesian)
        {
            c.localRotation = Quaternion.Euler(0, 0, !isLefty ? -headX : headX);
        }

        foreach (var c in _foregroundCartesian)
        {
            // The foreground turns opposite to the background, so the two layers rotate away from
            // each other.
            c.localRotation = Quaternion.Euler(0, 0, !isLefty ? headX : -headX);
        }

        foreach (var c in _movableAxisCartesian)
        {
            var v = c.anchoredPosition;
            // headY is used directly as the vertical anchored offset, in UI units, with no
            // scaling.
            v.y = headY;
            c.anchoredPosition = v;
        }
    }

    #endregion
}
