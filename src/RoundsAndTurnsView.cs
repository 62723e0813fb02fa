using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Shot-by-shot panel showing the current player's name, shot number and one TurnItemView per
/// round.
/// </summary>
public class RoundsAndTurnsView : MonoBehaviour
{
    /// <summary>
    /// Path for prefab
    /// </summary>
    const string PrefabPath = "Prefabs/Challenge/ChallengesRoundsAndTurnsPanel";

    #region Inspector variables

    [SerializeField] private Text _shotNumberTxt = null;
    [SerializeField] private Text _playerNameTxt = null;

    [SerializeField] private TurnItemView _shotItemMaster = null;

    #endregion

    #region Variables

    /// <summary>
    /// List of shot items that were instantiated
    /// </summary>
    private List<TurnItemView> _turnItemsList = null;

    #endregion

    /// <summary>
    /// Create the turn ane round view 
    /// </summary>
    /// <returns></returns>
    public static RoundsAndTurnsView Create(int roundsNumber)
    {
        RoundsAndTurnsView view = null;
		
		// Get the prefab
		GameObject prefab = Resources.Load<GameObject>(PrefabPath);
		if (prefab == null)
		{
			Debug.LogErrorFormat("Prefab at path '{0}' wasn't found", PrefabPath);
			return null;
		}

        // Search the parent
        GameObject go = GameObject.FindGameObjectWithTag("MainCanvas");
        // No null check on go, so a missing MainCanvas tag throws here instead of logging.
        GameUIHolder parent = go.GetComponentInChildren<GameUIHolder>();

        if(parent == null)
        {
            Debug.LogErrorFormat("parent for the screen is null");
            return null;
        }

        // Spawn the screen
        GameObject newScreen = GameObject.Instantiate(prefab, parent.transform);
        // Init is only called when the prefab holds this component; otherwise null is returned
        // without an error.
        view = newScreen.GetComponent<RoundsAndTurnsView>();

        // Call the init process
        if (view != null)
        {
            view.Init(roundsNumber);
        }

        return view;
    }

    /// <summary>
    /// Inits the turn and round view like moving it and creating the turns views.
    /// </summary>
    void Init(int roundsNumber)
    {
        //needs to be before the gameover screen
        transform.SetSiblingIndex(3);

        // Reset the pop up
        _shotNumberTxt.text        = string.Format("SHOT {0}", 1);
        // The player name stays empty until SetRoundsAndScores is first called.
        _playerNameTxt.text        = string.Empty;
        
        // Create the shot items
        _turnItemsList = new List<TurnItemView>();

        // Creates one cloned item per round, numbered from 1, so roundsNumber 3 gives items 1, 2
        // and 3.
        for (int i = 0; i < roundsNumber; i++)
        {
            TurnItemView newItem = _shotItemMaster.CloneItself(true);
            newItem.SetRoundNumber(i + 1);

            _turnItemsList.Add(newItem);
        }
    }

    /// <summary>
    /// Display this board or not
    /// </summary>
    public void Show(bool show)
    {
        this.gameObject.SetActive(show);
    }

    /// <summary>
    /// Resets this instance.
    /// </summary>
    public void Reset()
    {
        // Hides every score and shows the no-score icon again, keeping round numbers.
        for (int i = 0; i < _turnItemsList.Count; i++)
            _turnItemsList[i].Reset();
    }

    /// <summary>
    /// Destroy the instance and go child.
    /// </summary>
    public void Destroy()
    {
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Determines if the ui is still active.
    /// </summary>
    /// <returns><c>true</c> if is active; otherwise, <c>false</c>.</returns>
    public bool IsActive()
    {
        return this.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Sets the rounds and scores to the view.
    /// </summary>
    /// <param name="playerName"> Player name</param>
    /// <param name="roundScores"> Scores in different rounds</param>
    public void SetRoundsAndScores(string playerName, IList<float> roundScores, int maxRounds, CGameScoreCard.POINTS_TYPE pointsType ,uint currentRound)
    {
        _shotNumberTxt.text = string.Format("SHOT {0}", currentRound);
        _playerNameTxt.text = playerName;

        for (int i = 0; i < _turnItemsList.Count; i++)
        {
            // Rounds with no score yet keep their reset state.
            if (i >= roundScores.Count)
            {
                continue;
            }

            // Only INCHES goes through the score card formatter; other types use the plain float
            // string.
            string scoreText = roundScores[i].ToString();
            if (pointsType == CGameScoreCard.POINTS_TYPE.INCHES)
                scoreText = CGameScoreCard.GetFormattedScore(roundScores[i], pointsType);

            // In LongDrive a score of about zero (4 decimal places) marks the shot as out of
            // bounds.
            if (CGameManager.instance.currentGameType == CGameManager.GAME_RULES_TYPE.LongDrive 
			    && roundScores[i].NearEquals(0f, 4))
            {
                scoreText = "OB";
            }

            // Units are shown only for three-round games and never next to "OB".
            if (maxRounds == 3)
                _turnItemsList[i].SetRoundScore(scoreText, !scoreText.Equals("OB") ? GetUnits(pointsType) : "");
            else
                _turnItemsList[i].SetRoundScore(scoreText, "");
        }
    }

    /// <summary>
    /// INCHES returns no units, presumably because the formatted score already holds them.
    /// </summary>
    string GetUnits(CGameScoreCard.POINTS_TYPE pointsType)
    {
        switch (pointsType)
        {
		    case CGameScoreCard.POINTS_TYPE.INCHES: return string.Empty;
			case CGameScoreCard.POINTS_TYPE.POINTS: return "PTS";
		    case CGameScoreCard.POINTS_TYPE.YARDS:  return UnitsConverter.CurrentDistanceUnitsShort;
			default:                                return string.Empty;
        }
    }
}
