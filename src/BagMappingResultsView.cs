/*
 * Results panel that works from one of two sources: a live game type, whose GameData is read each
 * time Data is used, or the fixed data of a past session. Show subscribes Refresh to the shown
 * data's OnIsTotalChanged and recalculates the data before drawing. Hiding unsubscribes, so only
 * one data object is listened to at a time. Refresh redraws the club slots, the summary texts and
 * the club card from the shown data and the selected point. The total toggle writes into the data,
 * and the data's change event calls Refresh back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bag-mapping results: a slot per club (shortest first, by carry or by total as the switch stands, N/A for the
/// empty ones), the chosen club's card, and over all clubs the average gap, dispersion and offline, the tendencies
/// and the closest and widest gaps. Closing after the game leads to the exit panel; from the history it only hides.
/// </summary>
public class BagMappingResultsView : MonoBehaviour
{
    private const string PathToPrefab = "Prefabs/BagMapping/BagMappingResults";

    [SerializeField] private Text _header;
    [SerializeField] private BagMappingResultsClubView[] _clubViews;
    [SerializeField] private BagMappingIndividualResultsView _clubCard;
    [SerializeField] private Toggle _totalToggle;
    [SerializeField] private Text _avgGap;
    [SerializeField] private Text _avgDispersion;
    [SerializeField] private Text _avgOffline;
    [SerializeField] private Text _tendency;
    [SerializeField] private Text _closestGap;
    [SerializeField] private Text _widestGap;
    [SerializeField] private Button _closeButton;

    private IBagMappingGameType _gameType;
    private BagMappingGameData _gameData;
    private BagMappingGameData _shownData;
    private BagMappingPointSetup _shownPoint;

    /// <summary>
    /// A set game type takes precedence over stored session data; Init(BagMappingGameData) clears
    /// the game type so that the session is used.
    /// </summary>
    private BagMappingGameData Data => _gameType != null ? _gameType.GameData : _gameData;

    public static BagMappingResultsView Create()
    {
        return Instantiate(Resources.Load<GameObject>(PathToPrefab), GameObject.FindGameObjectWithTag("MainCanvas").transform)
            .GetComponent<BagMappingResultsView>();
    }

    private void Awake()
    {
        // The toggle only writes the flag. The redraw comes through OnIsTotalChanged, which Show
        // subscribes to Refresh.
        _totalToggle.onValueChanged.AddListener(isTotal => Data.IsTotalSelected = isTotal);
        _closeButton.onClick.AddListener(OnCloseClick);
        foreach (var clubView in _clubViews) clubView.OnToggled = OnClubToggled;
    }

    /// <summary>The results of the game (its data is read when shown).</summary>
    public void Init(IBagMappingGameType gameType)
    {
        _gameType = gameType;
    }

    /// <summary>The results of a past session.</summary>
    public void Init(BagMappingGameData gameData)
    {
        _gameType = null;
        _gameData = gameData;
    }

    public void Show(bool show)
    {
        // Unsubscribing from the previously shown data first keeps repeated Show calls from
        // stacking Refresh handlers.
        if (_shownData != null) _shownData.OnIsTotalChanged -= Refresh;
        _shownData = show ? Data : null;
        gameObject.SetActive(show);
        if (!show) return;
        _shownData.OnIsTotalChanged += Refresh;
        // Calculate runs before Refresh reads SortedPoints and the averages.
        _shownData.Calculate();
        // The card starts on the first club played. With no points it stays null, and Refresh then
        // leaves the card untouched.
        _shownPoint = _shownData.Points.FirstOrDefault();
        // SetIsOnWithoutNotify keeps the toggle from writing the flag back into the data while the
        // view is set up.
        _totalToggle.SetIsOnWithoutNotify(_shownData.IsTotalSelected);
        _header.text = "BAG MAPPING : " + _shownData.GameStartTime.ToString("D").ToUpper();
        Refresh();
    }

    public void DestroyView()
    {
        _clubCard.Deinit();
        Destroy(gameObject);
    }

    private void Refresh()
    {
        var data = _shownData;
        bool isTotal = data.IsTotalSelected;
        for (int i = 0; i < _clubViews.Length; i++)
        {
            // Slots beyond the number of sorted points are reset. With 3 clubs and 5 slots, slots
            // 3 and 4 are reset.
            if (i >= data.SortedPoints.Count)
            {
                _clubViews[i].Reset();
                continue;
            }
            var point = data.SortedPoints[i];
            // The colour comes from the club's position in play order (Points), not from its place
            // in the sorted list, so a club keeps its colour when the carry/total switch reorders
            // the slots.
            _clubViews[i].Setup(point, Club.GetClubColorByIndex(data.Points.IndexOf(point)), isTotal);
            _clubViews[i].GetComponent<Toggle>().SetIsOnWithoutNotify(point == _shownPoint);
        }

        string units = " " + UnitsConverter.CurrentDistanceUnitsShort;
        // The carry/total flag picks which average is read, and the same flag goes to every slot
        // and to the card.
        _avgGap.text = (isTotal ? data.AvgTotalGAP : data.AvgCarryGAP).ToString("F1") + units;
        _avgDispersion.text = UnitsConverter.Instance.GetDistance(isTotal ? data.AvgTotalDispersion : data.AvgCarryDispersion).ToString("F1") + units;
        _avgOffline.text = UnitsConverter.Instance.GetDistance(data.AvgOffline).ToString("F1") + units;
        _tendency.text = data.AvgTendencyString + " / " + data.AvgSideAngleString;
        _closestGap.text = GapText(data.ClosestGap, units);
        _widestGap.text = GapText(data.FarthestGap, units);
        if (_shownPoint != null)
            _clubCard.Init(_shownPoint, data.Points.IndexOf(_shownPoint) + 1, data.Points.Count, isTotal, data.IntendedGap, data.GapTolerance,
                () => _clubCard.gameObject.SetActive(true));
    }

    private static string GapText(BagMappingGameData.ClubsGap gap, string units)
    {
        // When FirstClub is empty the text is N/A. Otherwise it names both clubs and the distance
        // to one decimal, such as 7 Iron - 6 Iron: 12.3 followed by the units.
        return gap.FirstClub == "" ? "N/A" : $"{gap.FirstClub} - {gap.SecondClub}: {gap.GapDistance:F1}{units}";
    }

    private void OnClubToggled(bool isOn, BagMappingPointSetup point)
    {
        // Only the slot that turns on changes the card; the off event from the previously selected
        // slot is ignored.
        if (!isOn) return;
        _shownPoint = point;
        Refresh();
    }

    private void OnCloseClick()
    {
        // Only a live game that has ended goes to the exit panel. A past session, or a game still
        // running, just hides the results.
        if (_gameType != null && CGameManager.instance != null && CGameManager.instance.IsGameOver)
            CGameManager.instance.RequestExitGame(CGameManager.instance.UiHolder.GameExitPanel);
        else
            Show(false);
    }
}
