using UnityEngine;

/// <summary>
/// One bag-mapping shot: its flight and where it landed and stopped, relative to the tee (yards, x to the side,
/// y downrange).
/// </summary>
public class BagMappingShotData
{
    public BagMappingShotData(TFlightData shotFlightData, Vector2 totalBallPosition, Vector2 carryBallPosition)
    {
        ShotFlightData = shotFlightData;
        TotalBallPosition = totalBallPosition;
        CarryBallPosition = carryBallPosition;
    }

    public TFlightData ShotFlightData { get; }
    public Vector2 TotalBallPosition { get; }
    public Vector2 CarryBallPosition { get; }

    /// <summary>The shot's curve (draw, fade or straight) from its side spin.</summary>
    public string GetTendency()
    {
        return BagMappingPointSetup.GetTendency(ShotFlightData.sideSpin, ShotFlightData.isLefty);
    }
}
