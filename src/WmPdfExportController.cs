/*
 * Builds the Wedge Matrix PDF export. ExportGameData fills an overview template and draws its bar
 * graph. It then writes a shot-history PDF through the same service object and adds that file to
 * the service's list. SaveFinalDocument later saves the final document through the service and
 * finalizes it. _graphBars is filled by GetFinalExportData and read by DrawRectangles in the same
 * ExportGameData run. Service and _shotsHistoryService are one iTextSharpPdfService instance seen
 * through two interfaces.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text;
using UnityEngine;

public class WmPdfExportController : ExportController
{
    /// <summary>
    /// Field names used to fill the template. The templates expand to names such as "ClubName0" or
    /// "Cell23"; in the Cell name the swing index comes first, then the club index.
    /// </summary>
    public const string Header = "Header";
    public const string DistanceGraphHeader = "DistanceGraphHeader";
    public const string ClubNameTemplate = "ClubName{0}";
    public const string SwingLengthTemplate = "SwingLength{0}";
    public const string TableCellTemplate = "Cell{0}{1}";
    public const string AxisValueTemplate = "Axis{0}";
    public const string DistanceUnits = "DistanceUnits";

    public const string HeaderTemplate = "WEDGE MATRIX : {0}";

    private readonly IGameExport Service;
    private readonly IShotHistoryExport _shotsHistoryService;
    private readonly List<GraphBarInfo> _graphBars = new List<GraphBarInfo>();

    public WmPdfExportController()
    {
        Service = new iTextSharpPdfService();
        // This cast works only because iTextSharpPdfService implements both interfaces, so both
        // fields point at the same object.
        _shotsHistoryService = (IShotHistoryExport)Service;
    }

    public void SaveFinalDocument()
    {
        var pathToPdf = GenerateDocumentPath("WM", "pdf");
        Service.SaveFinalDocument(pathToPdf);

        FinalizeExport(pathToPdf);
    }

    public IEnumerator ExportGameData(WedgeMatrixGameData gameData, bool isTotal)
    {
        // A throwaway GameObject carrying CoroutinesTool runs the template fill. It is destroyed
        // one second after this method finishes.
        var coroutinesTool = new GameObject().AddComponent<CoroutinesTool>();

        Dictionary<string, string> dataDictionary = GetFinalExportData(gameData, isTotal);
        var fillTemplate = coroutinesTool.StartCoroutine(
            Service.AddAndFillTemplate("Wedge_Matrix_Export_OVERVIEW_Template.pdf", dataDictionary, false));

        // DrawRectangles runs only after the template fill coroutine has finished.
        yield return fillTemplate;

        Service.DrawRectangles(_graphBars);

        var pathToPdf = GenerateDocumentPath("ShotsHistory", "pdf");
        // Uses "UNREGISTERED" when nobody is logged in, otherwise the user's first and last name.
        var username = !LoginManager.IsUserLoggedIn
            ? "UNREGISTERED"
            : $"{LoginManager.UserData.FirstName} {LoginManager.UserData.LastName}";
        var sessionDataSort = GetShotsHistoryData(gameData);
        // The date uses the general "g" format, upper-cased. Notes are passed empty, so no notes
        // section is added.
        ShotsHistoryPdfExportGenerator.GenerateShotsHistoryPdf(_shotsHistoryService, pathToPdf, "WEDGE MATRIX",
            gameData.GameStartTime.ToString("g").ToUpper(), username, "", sessionDataSort);

        Service.AddPdfToList(pathToPdf);

        Object.Destroy(coroutinesTool.gameObject, 1f);
    }

    /// <summary>
    /// Creates one SessionDataSort for each club and swing type that has shots, with its colour
    /// taken from the first shot. It walks swing types as integers from 0 to the enum's count minus
    /// 1. Dispersion is rebuilt from scratch by adding every shot.
    /// </summary>
    private List<SessionDataSort> GetShotsHistoryData(WedgeMatrixGameData gameData)
    {
        var data = new List<SessionDataSort>();

        foreach (var setup in gameData.Points)
        {
            for (var swingType = 0; swingType < System.Enum.GetValues(typeof(SwingTypes)).Length; swingType++)
            {
                var shots = setup.GetShots((SwingTypes)swingType);
                if (shots.Count == 0)
                    continue;

                var dataSort = new SessionDataSort(setup.ClubName, shots[0].flightColor, (SwingTypes)swingType)
                {
                    dataListTFlightData = shots
                };

                dataSort.HistoryDispersionData.FullDispersionData = new ShotsDispersionData();

                foreach (var shot in shots)
                    dataSort.HistoryDispersionData.FullDispersionData.AddShot(shot);

                data.Add(dataSort);
            }
        }

        return data;
    }

    private Dictionary<string, string> GetFinalExportData(WedgeMatrixGameData gameData, bool isTotal)
    {
        var dataDictionary = new Dictionary<string, string>();
        var distanceUnits = UnitsConverter.CurrentDistanceUnitsShort;

        dataDictionary.Add(Header, string.Format(HeaderTemplate, gameData.GameStartTime.ToString("D").ToUpper()));
        dataDictionary.Add(DistanceGraphHeader, $"DISTANCE ({distanceUnits})");
        dataDictionary.Add(DistanceUnits, distanceUnits);

        dataDictionary.Add(string.Format(SwingLengthTemplate, 0), SwingTypes.OneQuarter.GetSwingTypeString());
        dataDictionary.Add(string.Format(SwingLengthTemplate, 1), SwingTypes.Half.GetSwingTypeString());
        dataDictionary.Add(string.Format(SwingLengthTemplate, 2), SwingTypes.ThreeQuarters.GetSwingTypeString());
        dataDictionary.Add(string.Format(SwingLengthTemplate, 3), SwingTypes.Full.GetSwingTypeString());

        var maxDistance = gameData.Points.Max(setup => setup.MaxAvgDistance(isTotal));

        // The axis step is the smallest multiple of 5 where step*13 is at least maxDistance. For
        // example, 140 gives step 15 (10*13 = 130 is too small) and roundMax 195, with axis labels
        // 15 through 180. Because the check is a strict <, exactly 130 gives step 10.
        var incrementForRoundMax = 5;
        while (incrementForRoundMax * 13 < maxDistance) incrementForRoundMax += 5;
        var roundMax = incrementForRoundMax * 13;
        for (var i = 0; i < 12; i++)
            dataDictionary.Add(string.Format(AxisValueTemplate, i), (incrementForRoundMax * (i + 1)).ToString());

        var cellColors = new Dictionary<SwingTypes, BaseColor>
        {
            {SwingTypes.OneQuarter, new BaseColor(0.86328125f, 0.2734375f, 0.72265625f)},
            {SwingTypes.Half, new BaseColor(0.6484375f, 0.98046875f, 0.2421875f)},
            {SwingTypes.ThreeQuarters, new BaseColor(0.140625f, 0.72265625f, 0.98828125f)},
            {SwingTypes.Full, new BaseColor(0.9921875f, 0.94921875f, 0.20703125f)}
        };

        // Clearing here stops bars from an earlier call being drawn again.
        _graphBars.Clear();

        // Columns follow the sorted order, so ClubName{i} and Cell{j}{i} refer to the same club.
        var sortedPoints = gameData.GetSortedPoints(isTotal);
        for (var i = 0; i < sortedPoints.Count; i++)
        {
            dataDictionary.Add(string.Format(ClubNameTemplate, i), sortedPoints[i].ClubName);
            for (var j = 0; j < System.Enum.GetValues(typeof(SwingTypes)).Length; j++)
            {
                var avgData = sortedPoints[i].GetAvgData((SwingTypes)j);

                // Total mode plots carry plus roll, and the other mode plots carry alone.
                var avgDistance = isTotal ? avgData.carryAvg + avgData.rollAvg : avgData.carryAvg;
                dataDictionary.Add(string.Format(TableCellTemplate, j, i), avgDistance.ToString("F0"));

                // Each club gets four bars 7 wide, with clubs placed 60 apart. For example, i=1
                // and j=2 give x = 513+60+14 = 587. Heights scale with roundMax: 97.5 with
                // roundMax 195 gives y = 178, measured up from a base of 92.
                var x = 513 + 60 * i + 7 * j;
                var y = avgDistance / roundMax * 356;
                _graphBars.Add(new GraphBarInfo(x, 92, x + 7, 92 + y, cellColors[(SwingTypes)j]));
            }
        }

        return dataDictionary;
    }
}
