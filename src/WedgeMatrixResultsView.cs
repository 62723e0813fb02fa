using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The wedge-matrix results: a row per wedge (shortest full swing first) with its average distance per swing, carry
/// or total as the switch stands, the same as bars on a common scale, and the PDF export of the session. Closing
/// after the game leads to the exit panel; from the history it only hides.
/// </summary>
public class WedgeMatrixResultsView : MonoBehaviour
{
    private const string PathToPrefab = "Prefabs/WedgeMatrix/WedgeMatrixResults";
    private const int AxisStep = 5;

    [SerializeField] private Text _header;
    [SerializeField] private Text[] _clubNames;
    [SerializeField] private List<WMClubSwingData> _clubsData;
    [SerializeField] private List<WMClubGraph> _clubGraphs;
    [SerializeField] private Toggle _totalToggle;
    [SerializeField] private Button _exportButton;
    [SerializeField] private Button _closeButton;

    private IWedgeMatrixGameType _gameType;
    private WedgeMatrixGameData _gameData;

    private WedgeMatrixGameData Data => _gameType != null ? _gameType.GameData : _gameData;

    /// <summary>Hidden until shown.</summary>
    public static WedgeMatrixResultsView Create()
    {
        return Instantiate(Resources.Load<GameObject>(PathToPrefab), GameObject.FindGameObjectWithTag("MainCanvas").transform)
            .GetComponent<WedgeMatrixResultsView>();
    }

    private void Awake()
    {
        _totalToggle.onValueChanged.AddListener(_ => Refresh());
        _exportButton.onClick.AddListener(() => StartCoroutine(Export()));
        _closeButton.onClick.AddListener(OnCloseClick);
    }

    /// <summary>The results of the game (its data is read when shown, carry or total as its setup chose).</summary>
    public void Init(IWedgeMatrixGameType gameType)
    {
        _gameType = gameType;
    }

    /// <summary>The results of a past session.</summary>
    public void Init(WedgeMatrixGameData gameData)
    {
        _gameType = null;
        _gameData = gameData;
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
        if (!show) return;
        if (_gameType != null)
            _totalToggle.SetIsOnWithoutNotify(CGameManager.instance.UiHolder.GameSettings.IsDispersionDistanceTotal);
        _header.text = "WEDGE MATRIX : " + Data.GameStartTime.ToString("D").ToUpper();
        Refresh();
    }

    public void DestroyView()
    {
        Destroy(gameObject);
    }

    private void Refresh()
    {
        bool isTotal = _totalToggle.isOn;
        var points = Data.GetSortedPoints(isTotal);
        float max = points.Select(point => point.MaxAvgDistance(isTotal)).DefaultIfEmpty().Max();
        float scale = Mathf.Max(AxisStep, Mathf.Ceil(max / AxisStep) * AxisStep);
        for (int i = 0; i < _clubNames.Length; i++)
        {
            bool hasClub = i < points.Count;
            _clubNames[i].transform.parent.gameObject.SetActive(hasClub);
            _clubGraphs[i].ClubName.transform.parent.gameObject.SetActive(hasClub);
            if (!hasClub) continue;
            var point = points[i];
            _clubNames[i].text = point.ClubName;
            var distances = new Dictionary<SwingTypes, float>();
            foreach (var swing in _clubsData[i].Swings)
            {
                var avg = point.GetAvgData(swing.Type);
                distances[swing.Type] = isTotal ? avg.carryAvg + avg.rollAvg : avg.carryAvg;
                swing.Value.text = point.GetShots(swing.Type).Count == 0 ? "-" : distances[swing.Type].ToString("F0");
            }
            var graph = _clubGraphs[i];
            foreach (var slider in new[] { graph.FullSwingSlider, graph.ThreeQuartersSwingSlider, graph.HalfSwingSlider, graph.OneQuarterSwingSlider })
                slider.maxValue = scale;
            graph.UpdateGraph(distances[SwingTypes.Full], distances[SwingTypes.ThreeQuarters], distances[SwingTypes.Half],
                distances[SwingTypes.OneQuarter], point.ClubName);
        }
    }

    /// <summary>The overview and the shots of the session as one PDF, handed to the system's viewer.</summary>
    private IEnumerator Export()
    {
        _exportButton.interactable = false;
        var export = new WmPdfExportController();
        yield return StartCoroutine(export.ExportGameData(Data, _totalToggle.isOn));
        export.SaveFinalDocument();
        _exportButton.interactable = true;
    }

    private void OnCloseClick()
    {
        if (_gameType != null && CGameManager.instance != null && CGameManager.instance.IsGameOver)
            CGameManager.instance.RequestExitGame(CGameManager.instance.UiHolder.GameExitPanel);
        else
            Show(false);
    }
}
