using UnityEngine;

/// <summary>
/// The club seen from the side: turned by dynamic loft and attack angle.
/// </summary>
public class ClubDataLeftGraphicView : ClubDataGraphicBase
{
    /// <summary>The face's angle to the ground is the loft on top of the attack angle; mirrored for left-handed
    /// players, as the right view is.</summary>
    public void UpdateView(float dynamicLoft, float attackAngle, bool isLefty)
    {
        float faceAngle = attackAngle + dynamicLoft;
        _activeClub.localRotation = Quaternion.Euler(0, 0, !isLefty ? -faceAngle : faceAngle);
    }
}
