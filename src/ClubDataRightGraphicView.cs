/*
 * Draws swing path and face-to-path as rotated lines and radially filled sectors, flipping angle
 * signs for left-handed players. Face-to-path is drawn relative to the swing path, and the club
 * follows the combined angle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClubDataRightGraphicView : ClubDataGraphicBase
{
    #region FIELDS

    [SerializeField] private Transform[] _verticalGrid;
    [SerializeField] private Image _swingPathSectorPositive;
    [SerializeField] private Image _swingPathSectorNegative;
    [SerializeField] private Transform _swingPathLine;
    [SerializeField] private Image _faceToPathSectorPositive;
    [SerializeField] private Image _faceToPathSectorNegaitive;
    [SerializeField] private Transform _faceToPathLine;

    #endregion

    #region METHODS

    public void UpdateView(float swingPath, float faceToPath, bool isLefty)
    {
        // Right-handed players get the negated swing path, so the same value turns the other way
        // for left-handed players.
        var swingPathInderect = Quaternion.Euler(0, 0, !isLefty ? -swingPath : swingPath);
        // Each limit is a full circle, so a fill amount is the fraction of a circle; 36 degrees
        // gives 0.1.
        const float limitSwingPath = 360f;
        const float limitFaceToPath = 360f;

        //filling image for swing path
        //filling image for negative
        var swingVisualNegative = swingPath / limitSwingPath;
        _swingPathSectorNegative.fillOrigin = !isLefty ? 3 : 1;
        _swingPathSectorNegative.fillClockwise = !isLefty;
        // Fills only for a positive swing path: 36 gives 0.1, and -36 gives 0.
        _swingPathSectorNegative.fillAmount = swingVisualNegative < 0 ? 0 : swingVisualNegative;
        //filling image for positive
        var swingVisualPositive = swingPath / limitSwingPath;
        _swingPathSectorPositive.fillOrigin = !isLefty ? 3 : 1;
        // Fills in the direction opposite to the other sector, so the two sectors grow away from
        // each other.
        _swingPathSectorPositive.fillClockwise = isLefty;
        // Fills only for a negative swing path, using its magnitude: -36 gives 0.1, and 36 gives
        // 0.
        _swingPathSectorPositive.fillAmount = swingVisualPositive > 0 ? 0 : Mathf.Abs(swingVisualPositive);

        _swingPathLine.localRotation = swingPathInderect;

        foreach (var c in _verticalGrid)
        {
            c.localRotation = swingPathInderect;
        }

        // Rotating these sectors by the swing path makes face-to-path fill from the swing path
        // line.
        _faceToPathSectorPositive.transform.localRotation = swingPathInderect;
        _faceToPathSectorNegaitive.transform.localRotation = swingPathInderect;

        //filling image for negative
        var faceToPathVisualNegaitive = faceToPath / limitFaceToPath;
        // No fill origin is set here, so these sectors keep the origin configured on the
        // component.
        _faceToPathSectorNegaitive.fillClockwise = !isLefty;
        _faceToPathSectorNegaitive.fillAmount = faceToPathVisualNegaitive < 0 ? 0 : faceToPathVisualNegaitive;
        //filling image for positive
        var faceToPathVisualPositive = faceToPath / limitFaceToPath;
        _faceToPathSectorPositive.fillClockwise = isLefty;
        _faceToPathSectorPositive.fillAmount = faceToPathVisualPositive > 0 ? 0 : Mathf.Abs(faceToPathVisualPositive);

        // Swing path comes first, then the face-to-path offset: right-handed 5 and 2 give a z
        // rotation of -7.
        _faceToPathLine.localRotation = swingPathInderect * Quaternion.Euler(0, 0, (!isLefty ? -faceToPath : faceToPath));

        _activeClub.localRotation =
            swingPathInderect * Quaternion.Euler(0, 0, (!isLefty ? -faceToPath : faceToPath));
    }

    #endregion
}
