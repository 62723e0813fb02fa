using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Security;
using UnityEngine;

/// <summary>
/// Plays shots from the debug panel's input file through the shot pipeline and writes the results. Each line
/// ("club speed launchAngle launchDirection backSpin sideSpin") goes through BatchShotData into the launch monitor's
/// test shot, its club chosen as the one the shot is named after, one at a time: the next waits until the game is
/// ready for a shot again. The output file gets one row per line, in order, the flight's values or why there were none.
/// </summary>
public static class ShotsEmulatorController
{
    private const string InputKey = "EmulatorInput";
    private const string OutputKey = "EmulatorOutput";
    private const string Header = "line,club,ball speed (mph),launch angle,launch direction,back spin,side spin,carry (yd),roll (yd),total (yd),offline (yd),max height (yd),flight time (s),descent angle";

    private static readonly Queue<string> _lines = new Queue<string>();
    private static string _outputPath;
    private static int _lineNumber;
    private static BatchShotData _shotInFlight;
    private static TFlightData _flightBefore;

    /// <summary>Reads the input file and starts over: the output file is written anew.</summary>
    public static void EmulateShots()
    {
        // The paths in the debug panel's fields when it is on screen, else the ones it saved.
        var panel = MonoSingleton<UIData>.IsSingletonInitialized ? MonoSingleton<UIData>.Singleton.DebugPanelData : null;
        if (panel != null && panel.Ui == null) panel = null;
        string inputPath = panel != null ? panel.GetInputPath() : PlayerPrefs.GetString(InputKey);
        _outputPath = panel != null ? panel.GetOutputPath() : PlayerPrefs.GetString(OutputKey);
        _lines.Clear();
        _lineNumber = 0;
        _shotInFlight = null;
        if (!File.Exists(inputPath))
        {
            AppLog.LogError("Shots emulator: no input file at " + inputPath, true);
            return;
        }
        foreach (var line in File.ReadAllLines(inputPath))
            _lines.Enqueue(line);
        File.WriteAllText(_outputPath, Header + "\n");
        AppLog.Log("Shots emulator: " + _lines.Count + " lines from " + inputPath, true);
    }

    /// <summary>Called every frame: writes the last shot once its flight is stored (before the game trims it or
    /// ends), or once the game is ready again without it; then, while the game is ready, makes the next.</summary>
    public static void Update()
    {
        var game = CGameManager.instance;
        if (game == null) return;

        if (_shotInFlight != null)
        {
            var flight = CFlightDataStorage.instance.GetMostRecentFlight();
            if (flight == _flightBefore && !game.IsReadyForShot) return;
            WriteResult(_shotInFlight, flight != _flightBefore ? flight : null);
            _shotInFlight = null;
        }
        if (!game.IsReadyForShot) return;

        while (_lines.Count > 0 && _shotInFlight == null)
        {
            string line = _lines.Dequeue();
            _lineNumber++;
            if (line.Trim().Length == 0) continue;
            var shot = BatchShotData.CreateShot(line.Trim(), false);
            if (shot == null)
            {
                File.AppendAllText(_outputPath, _lineNumber + ",invalid line: " + line.Replace(',', ' ') + "\n");
                continue;
            }
            MakeShot(shot);
        }
    }

    private static void MakeShot(BatchShotData shot)
    {
        _shotInFlight = shot;
        _flightBefore = CFlightDataStorage.instance.GetMostRecentFlight();
        CGameManager.instance.UiHolder.ClubPopUpManager.SetClub(Club.GetClubNameFromID(shot.ClubID));
        IDalviRelSW device = SecurityWrapperService.Instance;
        device.MakeTestShot(
            new DalviRelWrapper.RIPESpeedParamsType { totalSpeed = shot.Speed, launchAngle = shot.LaunchAngle, horizontalAngle = shot.LaunchDirection },
            new DalviRelWrapper.RIPESpinParamsType { backSpin = shot.BackSpin, sideSpin = shot.SideSpin, totalSpin = shot.TotalSpin, spinAxis = shot.SpinAxis },
            new DalviRelWrapper.RIPEFlightParamsType());
    }

    private static void WriteResult(BatchShotData shot, TFlightData flight)
    {
        string row = flight == null
            ? _lineNumber + "," + shot.ClubID + ",no shot taken"
            : string.Join(",", _lineNumber.ToString(), shot.ClubID, F(flight.totalSpeedMPH), F(flight.launchAngle), F(flight.horizontalAngle),
                F(flight.backSpin), F(flight.sideSpin), F(flight.carry), F(flight.roll), F(flight.carry + flight.roll), F(flight.offline),
                F(flight.maxHeight), F(flight.travelTime), F(flight.descentAngle));
        File.AppendAllText(_outputPath, row + "\n");
    }

    private static string F(float value)
    {
        return value.ToString("F1", CultureInfo.InvariantCulture);
    }
}
