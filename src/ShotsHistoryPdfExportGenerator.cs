/*
 * Writes a shot-history PDF through an IShotHistoryExport service. It opens the document with a
 * header logo and creates one table with grouped column headers. For each session it adds a club
 * header line, one row per shot and an average row. It then closes the table, adds notes if any
 * and closes the document. The calls must come in that order: CreateDocument, CreateTable, the
 * rows, CloseCurrentTable, then CloseDocument.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ShotsHistoryPdfExportGenerator
{
    private const string HeaderLogoResourceName = "dalvirel-logo";

    private const bool IsClubDataEnabled = false;

    public static void GenerateShotsHistoryPdf(
        IShotHistoryExport service,
        string pathToPdf,
        string activityType,
        string date,
        string username,
        string notes,
        List<SessionDataSort> sessionDataSort)
    {
        var headerLogo = Resources.Load<Texture2D>(HeaderLogoResourceName);

        // The 16 label/unit pairs define the columns. Their order must match the 16 values built
        // by GetShotRowData and GetAvgRowData. Speed and distance units follow the current
        // UnitsConverter setting.
        var headerKeyValues = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("SHOT", "#"),
            new KeyValuePair<string, string>("HAND", "L/R"),
            new KeyValuePair<string, string>("BALL", UnitsConverter.CurrentSpeedUnits),
            new KeyValuePair<string, string>("LAUNCH", "DEG"),
            new KeyValuePair<string, string>("BACK", "RPM"),
            new KeyValuePair<string, string>("SIDE", "RPM"),
            new KeyValuePair<string, string>("SIDE", "DEG"),
            new KeyValuePair<string, string>("OFFLINE", UnitsConverter.CurrentDistanceUnitsShort),
            new KeyValuePair<string, string>("CARRY", UnitsConverter.CurrentDistanceUnitsShort),
            new KeyValuePair<string, string>("ROLL", UnitsConverter.CurrentDistanceUnitsShort),
            new KeyValuePair<string, string>("TOTAL", UnitsConverter.CurrentDistanceUnitsShort),
            new KeyValuePair<string, string>("FLIGHT", "SEC"),
            new KeyValuePair<string, string>("DSCNT", "DEG"),
            new KeyValuePair<string, string>("HEIGHT", UnitsConverter.CurrentDistanceUnitsShort),
            new KeyValuePair<string, string>("CLUB", UnitsConverter.CurrentSpeedUnits),
            new KeyValuePair<string, string>("PTI", "SCORE")
        };

        var columnWidths = new List<int>
        {
            2, 7, 14
        };

        // The group spans add up to 2+5+7+2 = 16, the column count. The blank group covers SHOT
        // and HAND, BALL covers BALL through SIDE DEG, FLIGHT covers OFFLINE through HEIGHT, and
        // CLUB covers CLUB and PTI.
        var innerRowData = new List<KeyValuePair<string, int>>
        {
            new KeyValuePair<string, int>("", 2),
            new KeyValuePair<string, int>("BALL", 5),
            new KeyValuePair<string, int>("FLIGHT", 7),
            new KeyValuePair<string, int>("CLUB", 2),
        };

        service.CreateDocument(pathToPdf, activityType, date, username, headerLogo);
        service.CreateTable(innerRowData, headerKeyValues, columnWidths);

        foreach (var data in sessionDataSort)
        {
            // Shows "--" when no dispersion is available. Otherwise it shows carry and total
            // dispersion, each converted to current units with one decimal, e.g. "DISPERSION: 12.3
            // / 15.0 " followed by the unit.
            var dispersionStr = !data.HistoryDispersionData.FullDispersionData.IsDispersionAvailable
                ? "--"
                : $"DISPERSION: {UnitsConverter.Instance.GetDistance(data.HistoryDispersionData.FullDispersionData.ShotCarryDispersion):F1} / {UnitsConverter.Instance.GetDistance(data.HistoryDispersionData.FullDispersionData.ShotTotalDispersion):F1} {UnitsConverter.CurrentDistanceUnitsShort}";

            // A Full swing shows only the club label. Other swing types add the swing type string
            // in parentheses, followed by " SWING" for every type except OneQuarter.
            service.AddClubHeader($"{data.clubLabel}{(data.swingType == SwingTypes.Full ? "" : $" ({data.swingType.GetSwingTypeString()}{(data.swingType == SwingTypes.OneQuarter ? "" : " SWING")})")}", dispersionStr);
            // Shots are numbered from 1. Rows with odd i (the 2nd, 4th and so on) get a light grey
            // fill and the rest get white, which gives alternating stripes.
            for (var i = 0; i < data.dataListTFlightData.Count; i++)
                service.AddRow(GetShotRowData(i + 1, data.dataListTFlightData[i]), iTextSharp.text.BaseColor.DarkGray,
                    0, i % 2 != 0 ? new iTextSharp.text.BaseColor(0.9f, 0.9f, 0.9f) : iTextSharp.text.BaseColor.White,
                    columnWidths);

            // The average row stands apart from shot rows through its own text and fill colours
            // and fontHeight 1 instead of 0.
            service.AddRow(GetAvgRowData(data.dataListTFlightData), new iTextSharp.text.BaseColor(0.04f, 0.714f, 1),
                fontHeight: 1, cellColor: new iTextSharp.text.BaseColor(0.898f, 0.969f, 1), columnWidths: columnWidths);
        }

        service.CloseCurrentTable();

        // The notes section is added only when notes is neither null nor empty.
        if (!string.IsNullOrEmpty(notes)) service.AddNotes(notes);

        service.CloseDocument();
    }

    /// <summary>
    /// TOTAL adds the already-rounded carry and roll, so it always equals the two displayed values
    /// summed. For example, 100.6 and 10.6 give 101 + 11 = 112, not a rounded 111.2. CLUB uses
    /// clubHeadSpeed3p when present, else clubSpeed. PTI is then raw ball speed divided by
    /// clubHeadSpeed3p (e.g. 120 / 80 = 1.50), or the stored smashFactor when it is absent.
    /// </summary>
    private static List<string> GetShotRowData(int shotNumber, TFlightData flightData)
    {
        return new List<string>
        {
            shotNumber.ToString(),
            flightData.isLefty ? "L" : "R",
            UnitsConverter.Instance.GetSpeed(flightData.totalSpeedMPH).ToString("F0"),
            flightData.launchAngle.ToString("F1"),
            flightData.backSpin.ToString("F0"),
            flightData.sideSpin.ToString("F0"),
            flightData.side.ToString("F1"),
            Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(flightData.offline)).ToString(),
            Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(flightData.carry)).ToString(),
            Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(flightData.roll)).ToString(),
            (Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(flightData.carry)) + Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(flightData.roll))).ToString(),
            flightData.travelTime.ToString("F1"),
            flightData.descentAngle.ToString("F0"),
            UnitsConverter.Instance.GetDistance(flightData.maxHeight).ToString("F1"),
            UnitsConverter.Instance.GetSpeed(flightData.clubHeadSpeed3p ?? flightData.clubSpeed).ToString("F0"),
            (flightData.clubHeadSpeed3p == null ? flightData.smashFactor : flightData.totalSpeedMPH / flightData.clubHeadSpeed3p.Value).ToString("F2")
        };
    }

    /// <summary>
    /// Averages come from AvgShotsData. The HAND cell is left blank and TOTAL is carryAvg +
    /// rollAvg. Fields without a format string print in their default form.
    /// </summary>
    private static List<string> GetAvgRowData(IList<TFlightData> shotList)
    {
        var avgData = AvgShotsData.Get(shotList);

        return new List<string>
        {
            "AVG",
            "",
            avgData.ballSpdAvg.ToString(),
            avgData.launchAngleAvg.ToString("F1"),
            avgData.backSpinAvg.ToString(),
            avgData.sideSpinAvg.ToString(),
            avgData.sideAngleAvg.ToString("F1"),
            avgData.offlineAvg.ToString(),
            avgData.carryAvg.ToString(),
            avgData.rollAvg.ToString(),
            (avgData.carryAvg + avgData.rollAvg).ToString(),
            avgData.flightAvg.ToString("F1"),
            avgData.descentAvg.ToString(),
            avgData.heightAvg.ToString(),
            avgData.clubSpdAvg.ToString(),
            avgData.ptiAvg.ToString("F2")
        };
    }
}
