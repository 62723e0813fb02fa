/*
 * Shows the end-of-challenge results screen. A single player sees a row of per-shot scores and a
 * top-eight ranking; several players see a ranked player list with a winner banner. Create
 * instantiates the prefab under the main canvas and hides it. A caller then runs SetUp, which
 * clones shot and rank rows from the master items, then PopulateLeaderboard, which reads scores
 * from CGameScoreCard and the database, and last ShowEndLeaderboard, which fills the rows and
 * shows the screen. ShowLeaderboardFor runs the single-player steps from stored challenge history
 * in one call, and the mode flag chosen in SetUp steers every later call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeLeaderboard : MonoBehaviour
{
    private const string PrefabPath = "Prefabs/Challenge/ChallengeResults";
    private const string HeaderSP = "FINAL RESULTS";
    private const string TotalHeader = "TOTAL";
    /// <summary>
    /// Number of rank rows the single-player ranking always shows: missing rows are cloned up to
    /// this count, and rows beyond the available scores are reset to blank.
    /// </summary>
    private const int TopEntriesMaxCount = 8;
    /// <summary>
    /// Top offset given to the records panel while the multiplayer winner text is hidden;
    /// ShowEndLeaderboardMP sets it back to zero when the winner text appears.
    /// </summary>
    private const int RecordsTopAnchorMP = 185;

    [SerializeField] private ShotItemView _shotItemMaster;
    [SerializeField] private RankItemView _rankItemMaster;
    [SerializeField] private Text _mainHeaderSPTxt;
    [SerializeField] private Button _closeBtn;
    [SerializeField] private GameObject _panelSP;
    [SerializeField] private GameObject _panelMP;
    [SerializeField] private Text _winnerPlayerTxt;
    [SerializeField] private RectTransform _recordsPanel;

    /// <summary>
    /// True only when SetUp received exactly one entry; ShowEndLeaderboard, ResetUI and
    /// PopulateLeaderboard all branch on it.
    /// </summary>
    private bool _isSPGameMode;

    private uint _roundsNumber;
    private uint _dataEntries;
    /// <summary>
    /// Both row lists hold clones of the master items under the master's parent; rank row i always
    /// displays rank i + 1.
    /// </summary>
    private List<ShotItemView> _shotItemsList;
    private List<RankItemView> _rankItemsList;

    private List<ScoreListObject> _topEightScoresList;

    /// <summary>
    /// Set by DoPopulateLeaderboardSP or ShowLeaderboardFor, and compared against each shot and top
    /// score to decide which rows are highlighted.
    /// </summary>
    private float _bestScore;
    private DateTime _bestShotDate;
    private IList<float> _scoreList;

    public bool IsActive
    {
        get { return gameObject.activeInHierarchy; }
    }

    /// <summary>
    /// Returns null and logs an error when no object is tagged MainCanvas or the prefab can't be
    /// loaded. The copy is parented to the GameUIHolder found under the canvas unless
    /// parentIsCanvas is true, and Init leaves it hidden.
    /// </summary>
    public static ChallengeLeaderboard Create(bool parentIsCanvas = false)
    {
        ChallengeLeaderboard instance = null;
        GameObject canvasGo = GameObject.FindGameObjectWithTag("MainCanvas");
        if (canvasGo == null)
        {
            Debug.LogError("Main canvas wasn't found.");
            return null;
        }
        
        GameObject prefab = Resources.Load<GameObject>(PrefabPath);
        if (prefab == null)
        {
            Debug.LogError("Prefab is null");
            return null;
        }

        GameUIHolder uiHolder = canvasGo.GetComponentInChildren<GameUIHolder>();
        GameObject go = Instantiate(prefab, !parentIsCanvas ? uiHolder.transform : canvasGo.transform);
        if (go != null)
            instance = go.GetComponent<ChallengeLeaderboard>();

        if (instance != null)
            instance.Init();

        return instance;
    }

    /// <summary>
    /// Hides the new instance and wires the close button; ShowLeaderboardFor later replaces this
    /// listener with one that destroys the object.
    /// </summary>
    private void Init()
    {
        gameObject.SetActive(false);
        _closeBtn.onClick.AddListener(OnCloseBtnClickedHandler);
    }

    /// <summary>
    /// Exactly one entry selects single-player mode: one shot row per round is cloned (plus a TOTAL
    /// row for Bullseye), the rank header is created and the header text is set. Any other count
    /// builds and fills the multiplayer panel instead.
    /// </summary>
    public void SetUp(uint entries, bool sortDescending, uint rounds, float distanceToPin, bool overrideGameRulesType = false, CGameManager.GAME_RULES_TYPE gameRulesType = CGameManager.GAME_RULES_TYPE.None)
    {
        _isSPGameMode = entries == 1;
        _roundsNumber = rounds;
        _dataEntries = entries;

        if (_isSPGameMode)
        {
            // overrideGameRulesType lets a caller supply the rules type instead of the current
            // selection, as ShowLeaderboardFor does for stored history.
            InitShots(!overrideGameRulesType ? CGameSelectManager.GameSelected : gameRulesType);
            InitRankItems();
            SetMainHeaderSP(distanceToPin);

            _panelSP.SetActive(true);
            _panelMP.SetActive(false);
        }
        else
        {
            SetUpMpPanels();
        }
    }

    public void ShowEndLeaderboard()
    {
        if (_isSPGameMode)
        {
            // Pads the rank rows up to eight. In single-player mode InitRankItems adds no rows to
            // the list, so the first call clones all eight and later calls find eight and skip
            // straight to filling them.
            if (_rankItemsList.Count < TopEntriesMaxCount)
            {
                int instantiateCount = TopEntriesMaxCount - _rankItemsList.Count;
                for (int i = 0; i < instantiateCount; i++)
                {
                    RankItemView spawnedRankItem = _rankItemMaster.CloneItself(true);
                    _rankItemsList.Add(spawnedRankItem);
                }

                SetTopEight(CGameScoreCard.instance.pointsType);
            }
            else
            {
                SetTopEight(CGameScoreCard.instance.pointsType);
            }

            MarkBestScore();
        }
        else
        {
            ShowEndLeaderboardMP();
        }

        DisplayScreen(true);
    }

    /// <summary>
    /// Fills the rank rows from _topEightScoresList: row i gets score i, or is reset when fewer
    /// scores exist. The date is written as month/day/year without padding, the score goes to the
    /// points column for POINTS and to the pin-distance column otherwise, and a row is highlighted
    /// when it matches the current best score and date.
    /// </summary>
    private void SetTopEight(CGameScoreCard.POINTS_TYPE pointsType)
    {
        for (int i = 0; i < _rankItemsList.Count; i++)
        {
            if (i >= _topEightScoresList.Count)
            {
                _rankItemsList[i].SetRank(i + 1);
                _rankItemsList[i].Reset();
            }
            else
            {
                _rankItemsList[i].SetRank(i + 1);
                _rankItemsList[i].SetDate(_topEightScoresList[i].date.Month + "/" +
                                          _topEightScoresList[i].date.Day + "/" +
                                          _topEightScoresList[i].date.Year);

                // A pin distance of zero or less gives an empty string; a positive one is
                // converted to the current units and rounded to a whole number by F0, followed by
                // the unit abbreviation.
                string distanceFormatted = _topEightScoresList[i].distanceToPin > 0f
                    ? $"{UnitsConverter.Instance.GetDistance(_topEightScoresList[i].distanceToPin):F0} {UnitsConverter.CurrentDistanceUnitsShort}"
                    : "";
                _rankItemsList[i].SetDistance(distanceFormatted);

                string scoreFormatted = CGameScoreCard.GetFormattedScoreWithUnits(_topEightScoresList[i].highScore, pointsType);
                if (pointsType == CGameScoreCard.POINTS_TYPE.POINTS)
                {
                    _rankItemsList[i].SetPoints(scoreFormatted);
                }
                else
                {
                    _rankItemsList[i].SetPinDistance(scoreFormatted);
                }

                _rankItemsList[i].gameObject.SetActive(true);
                _rankItemsList[i].HighlightAsBest(IsCurrentPlayerBestShot(
                    _topEightScoresList[i].highScore, 
                    _bestScore, 
                    CGameScoreCard.instance.CurrentDate, 
                    _topEightScoresList[i].date));
            }
        }
    }

    /// <summary>
    /// Overload for stored top scores: it pads the rows to eight itself, writes each date string as
    /// stored and always uses the points column. Each date goes through DateTime.Parse, which
    /// throws on a string it can't read, and is compared with the challenge start time for
    /// highlighting.
    /// </summary>
    private void SetTopEight(ChallengeTopScore[] topScores, CGameScoreCard.POINTS_TYPE pointsType)
    {
        if (_rankItemsList.Count < TopEntriesMaxCount)
        {
            int instantiateCount = TopEntriesMaxCount - _rankItemsList.Count;
            for (int i = 0; i < instantiateCount; i++)
            {
                RankItemView spawnedRankItem = _rankItemMaster.CloneItself(true);
                _rankItemsList.Add(spawnedRankItem);
            }
        }

        for (int i = 0; i < _rankItemsList.Count; i++)
        {
            if (i >= topScores.Length)
            {
                _rankItemsList[i].SetRank(i + 1);
                _rankItemsList[i].Reset();
            }
            else
            {
                _rankItemsList[i].SetRank(i + 1);
                _rankItemsList[i].SetDate(topScores[i].Date);
                _rankItemsList[i].SetPoints(CGameScoreCard.GetFormattedScoreWithUnits(topScores[i].Score, pointsType));

                _rankItemsList[i].gameObject.SetActive(true);
                _rankItemsList[i].HighlightAsBest(IsCurrentPlayerBestShot(
                    topScores[i].Score, 
                    _bestScore, 
                    _bestShotDate, 
                    System.DateTime.Parse(topScores[i].Date)));
            }
        }
    }

    /// <summary>
    /// Example: a score equal to the best score and dated 3 seconds from currentDate counts as the
    /// current player's shot; the same score 12 seconds away does not, because the gap must be
    /// under 10 seconds.
    /// </summary>
    private bool IsCurrentPlayerBestShot(float score, float bestScore, DateTime currentDate, DateTime date)
    {
        bool isTheSameDate = Math.Abs((currentDate - date).TotalSeconds) < 10;
        return ExtensionsMethods.NearEquals(bestScore, score, 4) && isTheSameDate;
    }

    public void DisableEndGameLeaderboard()
    {
        Debug.Log("DisableEndGameLeaderboard() - OK");
    }

    /// <summary>
    /// Blanks the shot rows in single-player mode and blanks and hides every rank row. Multiplayer
    /// then reruns SetUpMpPanels, which refills the existing rows because the list is no longer
    /// empty.
    /// </summary>
    public void ResetUI()
    {
        if (_isSPGameMode)
        {
            foreach (var shot in _shotItemsList)
                shot.Reset();
        }

        foreach (var rank in _rankItemsList)
        {
            rank.Reset();
            rank.gameObject.SetActive(false);
        }

        if (!_isSPGameMode)
            SetUpMpPanels();
    }

    public void Destroy()
    {
        Debug.Log("Destroy() - OK");
    }

    public void DisplayScreen(bool display)
    {
        gameObject.SetActive(display);
    }

    /// <summary>
    /// The scorecard builds its final results in the chosen sort direction first, so the ranked
    /// player order read by the multiplayer path reflects that direction.
    /// </summary>
    public void PopulateLeaderboard(uint entriesToDisplay, bool sortDescending, CGameScoreCard.POINTS_TYPE pointsType)
    {
        if (sortDescending)
            CGameScoreCard.instance.CreateFinalResultsByScore(CGameScoreCard.SORT_DIRECTION.DESCENDING, pointsType);
        else
            CGameScoreCard.instance.CreateFinalResultsByScore(CGameScoreCard.SORT_DIRECTION.ASCENDING, pointsType);

        if (_isSPGameMode)
            DoPopulateLeaderboardSP();
        else
            DoPopulateLeaderboardMP(entriesToDisplay);
    }

    /// <summary>
    /// Maps the rules type to a score type, with YARDS for any type not listed. It then loads the
    /// stored history for the activity, which supplies the round count, best score and start time,
    /// and fetches the stored top scores before running the single-player setup.
    /// </summary>
    public void ShowLeaderboardFor(int activityId, CGameManager.GAME_RULES_TYPE gameRulesType)
    {
        var scoreType = CGameScoreCard.POINTS_TYPE.YARDS;
        switch (gameRulesType)
        {
            case CGameManager.GAME_RULES_TYPE.LongDrive:
                scoreType = CGameScoreCard.POINTS_TYPE.YARDS;
                break;

            case CGameManager.GAME_RULES_TYPE.ClosestToPin:
                scoreType = CGameScoreCard.POINTS_TYPE.INCHES;
                break;

            case CGameManager.GAME_RULES_TYPE.Bullseye:
                scoreType = CGameScoreCard.POINTS_TYPE.POINTS;
                break;
        }

        
        var challengeHistoryData = DatabaseManager.GetChallengeHistory(activityId, 
            Data.Activity.GetChallengesSubTypeForGameRulesType(gameRulesType));
        int rounds = challengeHistoryData.AllShotScores.Count;
        _bestScore = challengeHistoryData.GetBestScore(Data.Activity.GetChallengesSubTypeForGameRulesType(gameRulesType));
        _bestShotDate = DateTime.Parse(challengeHistoryData.ChallengeStartTime);

        Data.Activity.ChallengesSubType subType = Data.Activity.GetChallengesSubTypeForGameRulesType(gameRulesType);
        var topScores = DatabaseManager.GetChallengeTopScores(subType, TopEntriesMaxCount,
            CGameManager.ConvertGameTypeToQueryAggregateFunc(gameRulesType), gameRulesType == CGameManager.GAME_RULES_TYPE.ClosestToPin);

        // Drops top scores of zero or less so they don't take a rank slot.
        topScores = topScores.Where(score => score.Score > 0f).ToArray();

        _closeBtn.onClick.RemoveAllListeners();
        // This path destroys the view on close instead of hiding it.
        _closeBtn.onClick.AddListener(() => Destroy(gameObject));

        // Passes one entry to force single-player mode; the descending flag is true only for
        // points-scored games.
        SetUp(1, scoreType == CGameScoreCard.POINTS_TYPE.POINTS, (uint)rounds, challengeHistoryData.DistanceToPin, true, gameRulesType);
        UpdateShots(challengeHistoryData.AllShotScores, challengeHistoryData.DistanceToPin, _bestScore, scoreType);
        MarkBestScore(scoreType, _bestScore, challengeHistoryData.AllShotScores);
        SetTopEight(topScores, scoreType);
        DisplayScreen(true);
    }

    /// <summary>
    /// Appends one row per round, labelled SHOT 1, SHOT 2 and so on, each with an empty
    /// INCHES-style score. Bullseye adds a TOTAL row last. Example: 3 rounds of Bullseye give SHOT
    /// 1, SHOT 2, SHOT 3, TOTAL.
    /// </summary>
    private void InitShots(CGameManager.GAME_RULES_TYPE gameRulesType)
    {
        if (_shotItemsList == null)
            _shotItemsList = new List<ShotItemView>();

        for (int i = 0; i < _roundsNumber; i++)
        {
            ShotItemView spawnedShot = _shotItemMaster.CloneItself(true);
            spawnedShot.SetShotNumber(i + 1);
            spawnedShot.SetScore("", CGameScoreCard.POINTS_TYPE.INCHES);
            _shotItemsList.Add(spawnedShot);
        }

        if (gameRulesType == CGameManager.GAME_RULES_TYPE.Bullseye)
        {
            ShotItemView spawnedShot = _shotItemMaster.CloneItself(true);
            spawnedShot.SetShotNumber(-1, true);
            _shotItemsList.Add(spawnedShot);
        }
    }

    /// <summary>
    /// Iteration 0 clones a header row that stays in the hierarchy but is not added to the list.
    /// Single-player mode stops right after it, leaving the list empty; otherwise one row per entry
    /// is added.
    /// </summary>
    private void InitRankItems()
    {
        if (_rankItemsList == null)
            _rankItemsList = new List<RankItemView>();

        for (int i = 0; i < _dataEntries + 1; i++)
        {
            RankItemView spawnedRankItem = _rankItemMaster.CloneItself(true);

            if (i == 0)
            {
                spawnedRankItem.Init(true, true);

                if (_isSPGameMode)
                    break;
            }
            else
            {
                _rankItemsList.Add(spawnedRankItem);
            }
        }
    }

    /// <summary>
    /// Loads player 1's per-shot scores into the shot rows, records that player's best score and
    /// fetches the top scores that SetTopEight later displays.
    /// </summary>
    private void DoPopulateLeaderboardSP()
    {
        _scoreList = CGameScoreCard.instance.GetTrackSheetScores(CGameScoreCard.instance.player1_Name);
        _bestScore = CGameScoreCard.instance.GetHighestScoreByPlayer(CGameScoreCard.instance.player1_Name);

        UpdateShots(_scoreList, CGameScoreCard.instance.DistanceToPin, _bestScore, CGameScoreCard.instance.pointsType);

        _topEightScoresList = new List<ScoreListObject>();
        _topEightScoresList = DatabaseManager.GetTopScores(
            Data.Activity.GetChallengesSubTypeForGameRulesType(CGameManager.instance.currentGameType), 
            TopEntriesMaxCount,
            CGameManager.ConvertGameTypeToQueryAggregateFunc(CGameManager.instance.currentGameType),
            CGameManager.instance.currentGameType != CGameManager.GAME_RULES_TYPE.ClosestToPin);
    }

    /// <summary>
    /// Row i receives ranked player i's name and highest score, shown in the pin-distance column.
    /// The loop stops when the rows run out and expects RankedPlayers to hold at least _dataEntries
    /// players.
    /// </summary>
    private void DoPopulateLeaderboardMP(uint entriesToDisplay)
    {
        var playerList = CGameScoreCard.instance.RankedPlayers;

        for (int i = 0; i < _dataEntries; i++)
        {
            if (i >= _rankItemsList.Count)
            {
                return;
            }

            _rankItemsList[i].SetRank(i + 1);
            _rankItemsList[i].SetPlayerName(playerList[i].playerName);

            var score = CGameScoreCard.instance.GetHighestScoreByPlayer(playerList[i].playerName);
            var formattedScore = CGameScoreCard.GetFormattedScoreWithUnits(score, CGameScoreCard.instance.pointsType);
            _rankItemsList[i].SetPinDistance(formattedScore);

            _rankItemsList[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Example: a positive pin distance yields "FINAL RESULTS - " plus the whole-number converted
    /// distance and unit; zero or less yields just "FINAL RESULTS".
    /// </summary>
    private void SetMainHeaderSP(float distanceToPin)
    {
        _mainHeaderSPTxt.text = distanceToPin > 0f
            ? $"{HeaderSP} - {UnitsConverter.Instance.GetDistance(distanceToPin):F0} {UnitsConverter.CurrentDistanceUnitsShort}"
            : HeaderSP;
    }

    /// <summary>
    /// Row i shows scores[i], and the last scored row gets a right divider. For POINTS the last row
    /// in the list, the TOTAL row for Bullseye, shows the best score in bold. The shot list must
    /// hold at least scores.Count rows.
    /// </summary>
    private void UpdateShots(IList<float> scores, float distanceToPin, float bestScore, CGameScoreCard.POINTS_TYPE scoreType)
    {
        for (int i = 0; i < scores.Count; i++)
        {
            if (i >= scores.Count)
            {
                break;
            }

            _shotItemsList[i].SetScore(CGameScoreCard.GetFormattedScore(scores[i], scoreType), scoreType);

            if (i == scores.Count - 1)
                _shotItemsList[i].EnableRightDivider();
        }

        if (scoreType == CGameScoreCard.POINTS_TYPE.POINTS)
        {
            _shotItemsList[_shotItemsList.Count - 1].SetScore(CGameScoreCard.GetFormattedScore(bestScore, scoreType), scoreType, true);
            _shotItemsList[_shotItemsList.Count - 1].EnableRightDivider();
        }
    }

    /// <summary>
    /// Highlights each row whose score exactly equals _bestScore, so tied shots are all marked, but
    /// only for non-POINTS games and only when no game manager exists or the game is over. Every
    /// other row is unmarked, so POINTS games show no highlight.
    /// </summary>
    private void MarkBestScore()
    {
        for (int i = 0; i < _shotItemsList.Count; i++)
        {
            if (CGameScoreCard.instance.pointsType != CGameScoreCard.POINTS_TYPE.POINTS)
                if (_scoreList[i].Equals(_bestScore))
                    if (CGameManager.instance == null || CGameManager.instance.IsGameOver)
                    {
                        _shotItemsList[i].MarkBestShot(true);
                        continue;
                    }

            _shotItemsList[i].MarkBestShot(false);
        }
    }

    /// <summary>
    /// Same exact-match marking for stored history, without the game-over condition.
    /// </summary>
    private void MarkBestScore(CGameScoreCard.POINTS_TYPE pointsType, float bestScore, List<float> scores)
    {
        for (int i = 0; i < _shotItemsList.Count; i++)
        {
            if (pointsType != CGameScoreCard.POINTS_TYPE.POINTS)
                if (scores[i].Equals(bestScore))
                {
                    _shotItemsList[i].MarkBestShot(true);
                    continue;
                }

            _shotItemsList[i].MarkBestShot(false);
        }
    }

    /// <summary>
    /// After game over, closing asks the game manager to exit through its exit panel; otherwise it
    /// only hides the screen.
    /// </summary>
    private void OnCloseBtnClickedHandler()
    {
        if (CGameManager.instance != null && CGameManager.instance.IsGameOver)
            CGameManager.instance.RequestExitGame(CGameManager.instance.UiHolder.GameExitPanel);
        else
            DisplayScreen(false);
    }

    /// <summary>
    /// Creates rank rows only the first time and refills them on every call, so ResetUI can reuse
    /// them.
    /// </summary>
    private void SetUpMpPanels()
    {
        _panelSP.SetActive(false);
        _panelMP.SetActive(true);
        _winnerPlayerTxt.gameObject.SetActive(false);
        _recordsPanel.offsetMax = new Vector2(0f, RecordsTopAnchorMP);

        if (_rankItemsList == null || _rankItemsList.Count == 0)
            InitRankItemsMP(_dataEntries);
        DoPopulateLeaderboardMP(_dataEntries);
    }

    /// <summary>
    /// Clones a header row (Init(true, false)) that is kept out of the list, then one row per
    /// entry. Example: 4 entries give 5 clones, 4 of them in the list.
    /// </summary>
    private void InitRankItemsMP(uint entries)
    {
        if (_rankItemsList == null)
            _rankItemsList = new List<RankItemView>();

        for (int i = 0; i < entries + 1; i++)
        {
            if (i == 0)
            {
                RankItemView spawnedRankItem = _rankItemMaster.CloneItself(true);
                spawnedRankItem.Init(true, false);
            }
            else
            {
                RankItemView spawnedRankItem = _rankItemMaster.CloneItself(true);
                spawnedRankItem.Init(false, false);
                _rankItemsList.Add(spawnedRankItem);
            }
        }
    }

    /// <summary>
    /// For Bullseye the winner comes from the winning rank, for other games from first leaderboard
    /// place; the name is upper-cased, and clearing the panel offset gives the winner text its
    /// room.
    /// </summary>
    private void ShowEndLeaderboardMP()
    {
        string winnerName = CGameManager.instance.currentGameType != CGameManager.GAME_RULES_TYPE.Bullseye
            ? CGameScoreCard.instance.GetPlayerNameAtLeaderboardPlace(1).ToUpper()
            : CGameScoreCard.instance.GetPlayerNameByWinningRank(1).ToUpper();

        _winnerPlayerTxt.text = $"WINNER {winnerName}";
        _winnerPlayerTxt.gameObject.SetActive(true);
        _recordsPanel.offsetMax = new Vector2(0f, 0f);
    }
}
