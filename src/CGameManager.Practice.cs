using System.Collections.Generic;

/// <summary>
/// The game manager's part in practice: the practice area's target games, told of each stored shot and of each ball
/// at rest, and each club's dispersion of the session's shots drawn on the field (one ellipse per club, in the order
/// the clubs were first played).
/// </summary>
public partial class CGameManager
{
    public GameFieldEllipses FieldEllipses;

    private IPracticeAreaController _practiceAreaController;
    private readonly List<string> _dispersionClubs = new List<string>();
    private readonly List<ShotsDispersionData> _clubDispersions = new List<ShotsDispersionData>();

    private void SetUpPracticeArea()
    {
        _practiceAreaController = new PracticeAreaController();
        _practiceAreaController.Setup();
        CFlightDataStorage.instance.OnFlightWasDeleted += RemoveFromDispersion;
    }

    private void PracticeShotEnded()
    {
        if (_practiceAreaController == null)
            return;
        _practiceAreaController.BallEndedFlight(CSimulationManager.instance.ball.transform);
        if (IsReplay)
            return;

        int index = _dispersionClubs.IndexOf(_shotFlight.clubName);
        if (index < 0)
        {
            index = _dispersionClubs.Count;
            _dispersionClubs.Add(_shotFlight.clubName);
            _clubDispersions.Add(new ShotsDispersionData());
            FieldEllipses.AddNewEllipse(_clubDispersions[index]);
        }
        _clubDispersions[index].AddShot(_shotFlight);
        FieldEllipses.DrawDispersionEllipse(index);
    }

    private void RemoveFromDispersion(TFlightData flight)
    {
        int index = _dispersionClubs.IndexOf(flight.clubName);
        if (index < 0)
            return;
        _clubDispersions[index].DeleteShot(flight);
        FieldEllipses.DrawDispersionEllipse(index);
    }

    /// <summary>A new session or leaving the game ends the practice area's target game and clears the dispersion.</summary>
    private void ResetPracticeArea()
    {
        if (_practiceAreaController == null)
            return;
        UiHolder.PracticeAreaSettingsView.ShutDownGame();
        FieldEllipses.Reset();
        _dispersionClubs.Clear();
        _clubDispersions.Clear();
    }
}
