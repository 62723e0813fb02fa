using System;
using UnityEngine;

/// <summary>
/// The popup between bag-mapping clubs that names the next club and counts down to it.
/// </summary>
public class BagMappingNextPointPopupView : MonoBehaviour
{
    public static BagMappingNextPointPopupView Create()
    {
        throw new NotImplementedException("[improve]");
    }

    public void Show(IGameImprovementGameType controller, BagMappingPointSetup setup, int pointNumber, int maxPoints)
    {
        throw new NotImplementedException("[improve]");
    }
}
