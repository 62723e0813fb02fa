using System;

/// <summary>
/// The club seen from the side: turned by dynamic loft and attack angle.
/// </summary>
public class ClubDataLeftGraphicView : ClubDataGraphicBase
{
    public void UpdateView(float dynamicLoft, float attackAngle, bool isLefty)
    {
        throw new NotImplementedException("[clubs]");
    }
}
