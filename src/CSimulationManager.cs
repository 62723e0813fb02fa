using UnityEngine;

/// <summary>
/// Runs the ball's flight in the scene and tells where the simulation is: launched, landed, at rest.
/// </summary>
public class CSimulationManager : MonoBehaviour
{
    private const float YardToMeter = 0.9144f;
    private const float MeterToYard = 1.09361f;

    public static CSimulationManager instance;

    public CBall ball;
    public Transform tee;

    public bool ballLaunched;
    public bool ballHasLanded;
    public bool isSimulationComplete;

    private bool _ballTracerHasColor;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (!ballLaunched || isSimulationComplete) return;
        var trajectory = ball.GetTrajectory();
        ballHasLanded = trajectory.HasLanded;
        isSimulationComplete = trajectory.IsAtRest;
    }

    /// <summary>
    /// Sends the ball from the tee along the flight; on super-soft ground it stops where it lands. A new shot gets its
    /// tracer colour: the club's when tracers have colour, white otherwise.
    /// </summary>
    public void LaunchBall(TFlightData flight, bool isReplay)
    {
        ResetScene();
        var gameUi = CGameManager.instance.UiHolder;
        float rollMeters = gameUi.GameSettings.IsGroundSuperSoft ? 0f : flight.roll * YardToMeter;
        ball.Launch(new CBall.Trajectory(flight.GetFlightData(), flight.travelTime, rollMeters));
        if (!isReplay)
            flight.flightColor = _ballTracerHasColor
                ? Club.GetClubColorByIndex(gameUi.ClubPopUpManager.GetClubTracerColorIndex(flight.clubName))
                : Color.white;
        ballLaunched = true;
    }

    public void SetBallTracerHasColor(bool hasColor)
    {
        _ballTracerHasColor = hasColor;
    }

    /// <summary>Ready for the next shot: the ball back on the tee, nothing launched.</summary>
    public void ResetScene()
    {
        ballLaunched = false;
        ballHasLanded = false;
        isSimulationComplete = false;
        ball.PlaceAt(tee.position);
    }

    /// <summary>The distance over the ground, in yards, between two scene positions in metres.</summary>
    public float CalculateDistanceYards(Vector3 from, Vector3 to)
    {
        return new Vector2(to.x - from.x, to.z - from.z).magnitude * MeterToYard;
    }
}
