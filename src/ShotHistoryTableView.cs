/*
 * Builds the shot history table. Init sets the spin column headers from game settings, then clones
 * one club view per sorted session entry. Scrolling the center area keeps the header and side
 * columns aligned with it. Row events arrive through IShotHistoryTableView: selections are passed
 * to the graph view, and deletions go to the numeric displays before OnShotDeleted fires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShotHistoryTableView : MonoBehaviour, IShotHistoryTableView
{
    /// <summary>
    /// Raised after a shot has been passed to DeleteShot on the numeric displays.
    /// </summary>
    public System.Action OnShotDeleted;

    private const string BackSpinHeaderName = "BACK";
    private const string SideHeaderName = "SIDE";
    private const string SpinAxisHeaderName = "AXIS";
    private const string TotalSpinHeaderName = "T.SPIN";
    private const string DegUnits = "DEG";
    private const string RPMUnits = "RPM";

    [SerializeField]
    GameObject _shotHistoryClubViewPrefab;
    [SerializeField]
    GameObject[] _deleteHeaders;
    [SerializeField]
    private Text _backSpinHeader;
    [SerializeField]
    private Text _backSpinHeaderUnits;
    [SerializeField]
    private Text _sideSpinHeader;
    [SerializeField]
    private Text _sideSpinHeaderUnits;
    [SerializeField]
    ScrollRect _centerScroll;
    [SerializeField]
    ScrollRect _leftScroll;
    [SerializeField]
    ScrollRect _rightScroll;
    [SerializeField]
    ScrollRect _headerScroll;

    /// <summary>
    /// Assigned in Init and receives every shot selection from the rows.
    /// </summary>
    IShotHistoryGraphView _graphView;

    /// <summary>
    /// Clones created by UpdateView are tracked here so ClearView can destroy them.
    /// </summary>
    private readonly List<GameObject> _clubItems = new List<GameObject>();
    
    private void Start()
    {
        // Only the center scroll drives synchronisation; the other scroll views just follow it.
        _centerScroll.onValueChanged.AddListener(OnScrollTable);
    }

    public void Init(IShotHistoryGraphView graphView, List<SessionDataSort> globalSortedData)
    {
        _graphView = graphView;

        // If the manager or its settings are missing, the headers keep the text set in the scene.
        if(CGameManager.instance != null && CGameManager.instance.UiHolder.GameSettings != null)
        {
            bool isAxisSpin = CGameManager.instance.UiHolder.GameSettings.IsSpinAxisActive;
            // With spin axis active the columns read total spin and axis in degrees; otherwise
            // they read back and side spin in RPM.
            _backSpinHeader.text = isAxisSpin ? TotalSpinHeaderName : BackSpinHeaderName;
            _sideSpinHeader.text = isAxisSpin ? SpinAxisHeaderName : SideHeaderName;
            _sideSpinHeaderUnits.text = isAxisSpin ? DegUnits : RPMUnits;
        }

        UpdateView(globalSortedData);
    }

    void OnScrollTable(Vector2 pos)
    {
        // The header follows only the horizontal position, and the left and right columns follow
        // only the vertical one, each keeping its other axis.
        _headerScroll.normalizedPosition = new Vector2(pos.x, _headerScroll.normalizedPosition.y);
        _leftScroll.normalizedPosition = new Vector2(_leftScroll.normalizedPosition.x, pos.y);
        _rightScroll.normalizedPosition = new Vector2(_rightScroll.normalizedPosition.x, pos.y);

    }

    void UpdateView(List<SessionDataSort> globalSortedData)
    {
        // Old clones are removed first, so calling Init again does not duplicate rows.
        ClearView();

        foreach(var headerGameObj in _deleteHeaders)
        {
            // Delete headers are shown only when the active scene's name equals this exact string.
            headerGameObj.SetActive(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("OLD_DrivingRange_Mountain_new"));
        }

        foreach (var oneClubDataSorted in globalSortedData)
        {
            // The prefab field is used as a template, and each clone goes under the template's
            // parent; the clone is activated explicitly below.
            var clubObj = Instantiate(_shotHistoryClubViewPrefab, _shotHistoryClubViewPrefab.transform.parent);

            var clubView = clubObj.GetComponent<ShotHistoryClubView>();

            // Passing this table lets each club view report selections and deletions back through
            // IShotHistoryTableView.
            clubView.InitItem(this, oneClubDataSorted);
            clubObj.SetActive(true);
            _clubItems.Add(clubObj);
        }
    }

    public void ClearView()
    {
        foreach (var item in _clubItems)
        {
            Destroy(item);
        }

        _clubItems.Clear();
    }

    void IShotHistoryTableView.OnShotSelected(bool isSelected, ShotHistoryRowView rowView)
    {
        _graphView.OnShotSelected(isSelected, rowView);
    }

    void IShotHistoryTableView.OnShotDeleted(TFlightData flightData)
    {
        CGameManager.instance.UiHolder.NumericDisplays.DeleteShot(flightData);
        OnShotDeleted?.Invoke();
    }
}

/// <summary>
/// Pairs dispersion data for all shots with data for the selected shots, plus a flag for whether
/// the average is selected.
/// </summary>
public class HistoryDispersionData
{
    public ShotsDispersionData FullDispersionData;
    public ShotsDispersionData SelectedShotsDispData;
    public bool IsAvgSelected;
}
