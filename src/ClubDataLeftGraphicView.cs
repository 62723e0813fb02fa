using UnityEngine;

/// <summary>
/// The club seen from the side: turned by dynamic loft and attack angle.
/// </summary>
public class ClubDataLeftGraphicView : ClubDataGraphicBase
{
    /// <summary>The club comes in along the attack angle and its face is laid back by the loft on top of it; mirrored
    /// for left-handed players, as the right view turns the club by path and face.</summary>
    public void UpdateView(float dynamicLoft, float attackAngle, bool isLefty)
    {
        var attackAngleRotation = Quaternion.Euler(0, 0, !isLefty ? -attackAngle : attackAngle);
        _activeClub.localRotation = attackAngleRotation * Quaternion.Euler(0, 0, !isLefty ? -dynamicLoft : dynamicLoft);
    }
}
