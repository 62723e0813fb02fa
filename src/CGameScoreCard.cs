//------------------------------------------------------------------------------
// File:			CGameScoreCard.cs
// Purpose:			This singleton class handles all the leaderboard logic
// Last Modified:	3/12/2021
//------------------------------------------------------------------------------

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// This class stores and sorts the leaderboard entries into high scores for each
/// </summary>
public class CGameScoreCard
{
    //------------------------------------------------------
    // Type definitions
    //------------------------------------------------------
    class CLeaderboardEntry : IComparable<CLeaderboardEntry>
    {
        #region DataMembers

        private string dateAndTime;
        public string  playerName;
        public float   score;

        #endregion

        #region PublicMethods
        /// <summary>
        /// Marks an unplayed slot: a score of -1 and the invalidEntry date. Negative scores are
        /// treated as empty by CReverseComparer, GetTrackSheetScores and the points totals.
        /// </summary>
        public CLeaderboardEntry()
        {
            playerName = "NoName";
            score      = -1;
            dateAndTime = invalidEntry;
        }
        /// <summary>
        /// The score comes in as an int and is stored in the float field, so any fraction is lost
        /// on this path.
        /// </summary>
        public CLeaderboardEntry(string name, string date, int score)
        {
            playerName = name;
            dateAndTime = date;
            this.score = score;
        }
        #endregion
        #region PublicProperties
        public string dateTime
        {
            get { return dateAndTime; }
            // The setter stores a copy of the given string rather than the caller's reference.
            set { dateAndTime = string.Copy(value); }
        }
        #endregion
        #region Doctor'sOrders
        /// <summary>
        /// Orders higher scores first: a negative result puts this entry ahead of the other. Scores
        /// equal to 4 places by NearEquals count as the same level.
        /// </summary>
        public int CompareTo(CLeaderboardEntry other)
        {
            if (other == null)
                return 1;

            if (this.score.NearEquals(other.score, 4))
                return 0;

            if (this.score > other.score)
                return -1;

            return 1;
        }
       
        #endregion
    }
    class CReverseComparer : IComparer<CLeaderboardEntry>
    {
        public CReverseComparer()
        {
            // empty constructor
        }
        /// <summary>
        /// Sorts ascending with empty (negative) entries pushed to the end. For example, scores 5,
        /// -1 and 3 sort as 3, 5, -1. A null A sorts ahead of anything.
        /// </summary>
        public int Compare(CLeaderboardEntry A, CLeaderboardEntry B)
        {

            if(A == null) return -1;
            if(B == null) return 1;

            // Two empty entries rank the same, so their scores never reach the numeric tests
            // below.
            if(A.score < 0 & B.score < 0) return 0;
            if(A.score < 0) return 1;
            if(B.score < 0) return -1;

            if(A.score.NearEquals(B.score, 4))
                return 0; // don't flip order

            if(A.score < B.score)
                return -1; // flip order

            return 1; // don't flip order
        }
    }
    /// <summary>
    /// Keeps one list of entries per session, indexed by session number. Sessions are counted by
    /// sessionsCreated.
    /// </summary>
    class CSPSessionScoreHandler
    {
        private POINTS_TYPE _pointsType;
        private List<List<CLeaderboardEntry>> spSessionScores;
        public CSPSessionScoreHandler(POINTS_TYPE type)
        {
            _pointsType    = type;
            spSessionScores = new List<List<CLeaderboardEntry>>();
        }
        public POINTS_TYPE pointsType { get { return _pointsType; } }
        public int sessionsCreated { get { return spSessionScores.Count; } }
        /// <summary>
        /// An out-of-range session index is ignored silently, so no entry is added.
        /// </summary>
        public void AddScoreEntry(int session, string playerName, string date, int score)
        {
            if(session < 0 || session >= spSessionScores.Count)
            {
                return;
            }

            spSessionScores[session].Add(new CLeaderboardEntry(playerName, date, score));
        }
        /// <summary>
        /// An invalid session or index returns int.MaxValue, converted to float, instead of
        /// throwing.
        /// </summary>
        public float GetScoreFromSession(int session, int index)
        {
            if(session < 0 || session >= spSessionScores.Count)
            {
                return int.MaxValue;
            }

            if(index < 0 || index >= spSessionScores[session].Count)
            {
                return int.MaxValue;
            }

            return spSessionScores[session][index].score;
        }
    }
    public enum POINTS_TYPE
    {
    	YARDS,
    	POINTS,
        INCHES,
        STROKES
    }
    /// <summary>
    /// HOLE_IN_ONE has the same value as BOGEY, so the two compare equal and convert to the same
    /// number.
    /// </summary>
    enum SCORE_TYPE
    {
    	CONDOR   = -4,
    	ALBATROS = -3,
    	EAGLE    = -2,
    	BIRDIE   = -1,
    	PAR      = 0,
    	BOGEY    = 1,
    	DOUBLE_BOGEY = 2,
    	TRIPLE_BOGEY = 3,
    	HOLE_IN_ONE  = 1
    }
    enum SORT
    {
    	PRECEEDS  = 1,
    	SAME_LEVEL = 0,
    	FOLLOWS  = -1
    }
    public enum SORT_DIRECTION
    {
        ASCENDING = 0,
        DESCENDING = 1,
    }

    /// <summary>
    /// Indexed as [round][slot], where slot is the player's position in the list given to SetUp.
    /// Each slot keeps its player name between scores.
    /// </summary>
    private CLeaderboardEntry[][] trackSheet; // in order that shots were added
    /// <summary>
    /// Holds rounds times players entries. ResetLeaderboard fills it with blank entries.
    /// CreateFinalResultsByScore then fills it with the trackSheet entries themselves, not copies,
    /// and sorts it.
    /// </summary>
    private CLeaderboardEntry[] resultsList; // sorted
    private CSPSessionScoreHandler SPSessions;
    /// <summary>
    /// Written by CreateFinalResultsByScore and read by GetHighestScoreByPlayer, so the
    /// highest-score rule follows the last final sort.
    /// </summary>
    private SORT_DIRECTION sortDirection = SORT_DIRECTION.ASCENDING;
  
    #region DataMembers

    const string dateFormat = "MM/dd/yyyy";

    public const string invalidEntry = "InvalidEntry";

    private POINTS_TYPE      iPointsType;
    private const string sRankLabel   = "Rank";
    private const string sNameLabel   = "Name";
    private const string sPinDistanceLabel = "Pin Distance";
    private const string sPointsLabel = "Points";
    private float _distanceToPin;
    private uint  roundsToPlay;
    private uint  playersPlaying;

    /// <summary>
    /// A copy of the SetUp list in play order. ResetLeaderboard restores _rankedPlayers from it.
    /// </summary>
    private List<PLAYER> _originPlayerList;
    /// <summary>
    /// Holds play order until CreateFinalResultsByScore replaces it with a new list in winning
    /// order.
    /// </summary>
    private List<PLAYER> _rankedPlayers;
    private uint  iEntries;

    #endregion

    #region PublicMethods
    /// <summary>
    /// Every construction replaces the shared instance, so the most recently built card is the one
    /// the instance property returns.
    /// </summary>
    public CGameScoreCard()
    {
    	_instance = this;
    }
    #endregion
    #region PublicProperties

    /// <summary>
    /// Creates a card lazily on first access. Its lists and arrays stay null until SetUp runs.
    /// </summary>
    public static CGameScoreCard instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CGameScoreCard();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Reads the first ranked player, which is the winner after CreateFinalResultsByScore. It
    /// throws if the list is empty.
    /// </summary>
    public string player1_Name // used to track results for continue playing game or start over
    {
        get
        {
            return string.Copy(_rankedPlayers[0].playerName);
        }
    }

    public POINTS_TYPE pointsType
    {
        get
        {
            return iPointsType;
        }
    }

    public float DistanceToPin
    {
        get
        {
            return _distanceToPin;
        }
    }

    /// <summary>
    /// The read-only wrapper is bound to the current list object. A wrapper taken before
    /// CreateFinalResultsByScore keeps showing the old play order.
    /// </summary>
    public IList<PLAYER> RankedPlayers
    {
        get
        {
            return _rankedPlayers.AsReadOnly();
        }
    }

    public uint entries
    {
        get
        {
            return iEntries;
        }
    }

    /// <summary>
    /// STROKES has no case and yields an empty string. INCHES adds no unit because
    /// GetFormattedScore already writes feet and inches.
    /// </summary>
    public static string GetFormattedScoreWithUnits(float score, POINTS_TYPE scoreType)
    {
        switch (scoreType)
        {
            case POINTS_TYPE.YARDS:
            {
                return string.Format("{0} {1}", GetFormattedScore(score,scoreType), UnitsConverter.CurrentDistanceUnitsShort);
            }
            case POINTS_TYPE.POINTS:
            {
                return string.Format("{0} PTS", GetFormattedScore(score, scoreType));
            }
            case POINTS_TYPE.INCHES:
            {
                
                return (GetFormattedScore(score, scoreType) );
            }
        }
        return "";
    }
    /// <summary>
    /// For INCHES the score is treated as yards: it is multiplied by 36, truncated, and split into
    /// feet and inches. For example, 0.52 becomes 18.72, truncates to 18, and prints 1'6".
    /// </summary>
    public static string GetFormattedScore(float score, POINTS_TYPE scoreType)
    {
        switch (scoreType)
        {
            case POINTS_TYPE.YARDS:
            {
                return string.Format("{0:F0}", score);
            }
            case POINTS_TYPE.POINTS:
            {
                return string.Format("{0}", score);
            }
            case POINTS_TYPE.INCHES:
            {

                score *= 36f;
                int feet = (int)score / 12;
                int inches = (int)score - (feet * 12);
                return feet + "'" + inches + "\"";
            }
        }
        return "";
    }

    
    public DateTime CurrentDate { get; private set; }

    /// <summary>
    /// SetUp must run first, since this reads the origin list, rounds and player count. Every round
    /// gets a blank entry per player, named in play order, and resultsList gets the same number of
    /// blank entries.
    /// </summary>
    public void ResetLeaderboard()
    {
        // _rankedPlayer is the order of play and score index is based off that
        // use this as our reference
        _rankedPlayers = new List<PLAYER>(_originPlayerList);
        trackSheet = new CLeaderboardEntry[roundsToPlay][];
        int i, j;
        // fill track sheet with num_players * num rounds entries
        for(i = 0; i < trackSheet.Length; ++i)
        {
            trackSheet[i] = new CLeaderboardEntry[playersPlaying];
            for(j = 0; j < trackSheet[i].Length; ++j)
            {
                trackSheet[i][j] = new CLeaderboardEntry();
            }
        }
        iEntries = roundsToPlay * playersPlaying;
        resultsList = new CLeaderboardEntry[iEntries];

        for(i = 0; i < resultsList.Length; ++i)
        {
            resultsList[i] = new CLeaderboardEntry();
        }

        uint round = 0;
        uint index = 0;
        for(round = 0; round < roundsToPlay; ++round)
        {
            for(index = 0; index < playersPlaying; ++index)
            {
                trackSheet[round][index].playerName = _rankedPlayers[(int)index].playerName;
            }


        }
    
        CurrentDate = DateTime.Now;

    }

    
    /// <summary>
    /// The player list is copied, so later changes to the caller's list do not affect the card.
    /// ResetLeaderboard then builds the grids.
    /// </summary>
    public void SetUp(uint rounds, List<PLAYER> players, POINTS_TYPE pointsType, float distanceToPin)
    {
        _distanceToPin = distanceToPin;
        roundsToPlay = rounds;
        playersPlaying = (uint)players.Count;
        _originPlayerList = new List<PLAYER>(players);
        iPointsType = pointsType;
        ResetLeaderboard();
    }
    
    /// <summary>
    /// Finds the first slot in that round with the name and stores the score there. An unknown name
    /// does nothing, while a round past the last one throws.
    /// </summary>
    public void AddTrackSheetScore(uint round, string playerName, float score)
    {
        for(int i = 0; i < trackSheet[round].Length; ++i)
        {
            if(trackSheet[round][i].playerName == playerName)
            {
                AddTrackSheetScore(round, (uint)i, score);
                break;
            }
        }
    }

    /// <summary>
    /// Collects the player's non-negative scores in round order. Unscored rounds (-1) are skipped.
    /// </summary>
    public IList<float> GetTrackSheetScores(string playerName)
    {
        var list = new List<float>();

        for(int i = 0; i < trackSheet.Length; ++i)
        {
            for(int j = 0; j < trackSheet[i].Length; ++j)
            {
                if(trackSheet[i][j].playerName == playerName && trackSheet[i][j].score >= 0)
                {
                    list.Add(trackSheet[i][j].score);
                }
            }
        }

        return list.AsReadOnly();
    }

    /// <summary>
    /// Takes the player's first entry in each round; First throws if a round has no entry with that
    /// name. For rounds scored 4, -1 and 2, POINTS returns the sum 6, and ascending returns the
    /// smallest positive score, 2. If no score is positive, 0 is returned.
    /// </summary>
    public float GetHighestScoreByPlayer(string playerName)
    {
        // try to do it easy way...
        var crossSection = (from leaderboardEntries in trackSheet
            select (from entry in leaderboardEntries
                where entry.playerName.Equals(playerName)
                select entry)).Select(enumerable => enumerable.First()).ToList();

        switch (iPointsType)
        {
            case POINTS_TYPE.POINTS:
            {
                return crossSection.Where(entry=>entry.score >= 0).Sum(entry=>entry.score);
            }
        }
        
        // probably only ever use ascending...
        if (sortDirection == SORT_DIRECTION.ASCENDING)
        {
            // lowest score above 0
            var withoutEmptyValues = crossSection.Where(entry=>entry.score > 0).ToList();
            return withoutEmptyValues.Count > 0 ? withoutEmptyValues.Min(entry=>entry.score) : 0;
        }

        if (sortDirection == SORT_DIRECTION.DESCENDING)
        {
            var withoutEmptyValues = crossSection.Where(entry=>entry.score > 0).ToList();
            return withoutEmptyValues.Count > 0 ? crossSection.Max(entry=>entry.score) : 0;
        }

        return 0;
    }
    
    /// <summary>
    /// Stamps the entry with today's date in dateFormat, replacing any earlier score for that slot.
    /// </summary>
    public void AddTrackSheetScore(uint round, uint playerIndex, float score)
    {
        trackSheet[round][playerIndex].score = score;
        trackSheet[round][playerIndex].dateTime 
            = DateTime.Now.ToString(dateFormat);
    }
    
    /// <summary>
    /// Copies every trackSheet entry into resultsList and sorts it by direction. It then rebuilds
    /// _rankedPlayers. For non-POINTS types, each player is placed by their first appearance in the
    /// sorted results, that is, their best single entry. For POINTS, players are placed by the
    /// total of their non-negative scores.
    /// </summary>
    public void CreateFinalResultsByScore(SORT_DIRECTION direction, POINTS_TYPE pointsType)
    {
        int index = 0;
        // get a list of scores from the entire track sheet history
        for (int i = 0; i < trackSheet.Length; ++i)
        {
            // Uses the first round's length for every round; all rows have playersPlaying entries.
            for (int j = 0; j < trackSheet[0].Length; ++j)
            {
                resultsList[index] = trackSheet[i][j];
                ++index;
            }
        }
       
        // sort it out, we have a list of CLeaderboardEntries reflecting all the cumulative scores
        sortDirection = direction;
        if (sortDirection == SORT_DIRECTION.ASCENDING)
        {
            CReverseComparer rc = new CReverseComparer();
            Array.Sort<CLeaderboardEntry>(resultsList, rc);
        }
        else
        {
           // OrderByDescending makes a new array. Empty entries with -1 fall to the end, below any
           // real score.
           resultsList = resultsList.OrderByDescending(a=>a.score).ToArray();
        }
        
        // sort the player list to valid game score, that ensures that the for
        // each loop is showing the correct dialog for winning by name index
        List<PLAYER> tempPlayers = new List<PLAYER>();
        if (pointsType != POINTS_TYPE.POINTS)
        {
            foreach (var entry in resultsList)
            {
                foreach (var player in _rankedPlayers)
                {
                    if (player.playerName == entry.playerName)
                    {
                        tempPlayers.Add(player);
                        // Removing the player keeps them from being added again for a later entry.
                        // The break leaves the inner foreach before the modified list is
                        // enumerated again.
                        _rankedPlayers.Remove(player);
                        break;
                    }
                }
            }
        }
        else // just add up each players entered scores
        {
            var crossSection =  from player in _rankedPlayers 
                let playerName = player.playerName 
                let playerEntries = (from entry in resultsList 
                    where entry.playerName.Equals(player.playerName) && entry.score >= 0
                    select entry).ToList() 
                select new Tuple<string, float>(playerName, playerEntries.Sum(entry => entry.score));
            
            // OrderByDescending reads the whole query before yielding its first item, so removals
            // from _rankedPlayers in the loop below do not disturb it. Equal totals keep play
            // order.
            var sortedPlayers = crossSection.OrderByDescending(arg1=>arg1.Item2);
            
            foreach (var playerTotal in sortedPlayers)
            {
                foreach (var player in _rankedPlayers)
                {
                    if(player.playerName.Equals(playerTotal.Item1))
                    {
                        tempPlayers.Add(player);
                        _rankedPlayers.Remove(player);
                        break;
                    }
                }
            }
        }
        _rankedPlayers = tempPlayers; // sorted by the ranked players
        // name by index, by score, by date, by time
    }
   
    /// <summary>
    /// Places are 1-based over all entries, so one player can hold several places. Out-of-range
    /// places return message strings rather than null.
    /// </summary>
    public string GetPlayerNameAtLeaderboardPlace(uint place)
    {
        if(place == 0)
        {
            return "value of 0 OutOfBounds";
        }
        
        if(resultsList != null) 
        {
            if(place > resultsList.Length)
            {
                return "OutOfBounds";
            }
            return resultsList[place-1].playerName;
        }
        return null;
    }

    /// <summary>
    /// Places are 1-based over _rankedPlayers, giving one place per player. resultsList serves only
    /// as a check that the card was set up.
    /// </summary>
    public string GetPlayerNameByWinningRank(uint place)
    {
        if(place == 0)
        {
            return "value of 0 OutOfBounds";
        }

        if(resultsList != null) 
        {
            if(place > _rankedPlayers.Count)
            {
                return "OutOfBounds";
            }
            return _rankedPlayers[(int)place-1].playerName;
        }
        return null;
    }
    
    /// <summary>
    /// Out-of-range places return -1, the same value an unscored entry holds.
    /// </summary>
    public float GetPlayerScoreAtLeaderboardPlace(uint place)
    {
        if(place == 0)
        {
            return -1;
        }
        
        if(resultsList != null) 
        {
            if(place > resultsList.Length)
            {
                return -1;
            }
            return resultsList[place-1].score;
        }
        return -1;
    }
    
    /// <summary>
    /// Returns invalidEntry for out-of-range places and for entries that were never scored.
    /// </summary>
    public string GetDateAtLeaderboardPlace(uint place)
    {
        string date = invalidEntry;
        if(place == 0)
        {
            return date;
        }
        if(resultsList != null) 
        {
            if(place > resultsList.Length)
            {
                return date;
            }
            date = resultsList[place-1].dateTime;
        }

        return date;
    }

    /// <summary>
    /// Clears the shared reference, so the next instance access builds a fresh, unset card.
    /// References already held still work.
    /// </summary>
    public void Destroy()
    {
        _instance = null;
    }

    #endregion
    #region StaticData
    private static CGameScoreCard _instance  = null;
    #endregion
}
