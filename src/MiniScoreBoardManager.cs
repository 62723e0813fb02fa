using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton-free UI panel that shows either a player's top scores or a multiplayer leaderboard;
/// each instance is created through Create, which places it under the GameUIHolder and hides it.
/// </summary>
public class MiniScoreBoardManager : MonoBehaviour
{
    // Path for the prefab of the scorecard
    const string PrefabPath = "Prefabs/Challenge/ChallengesMiniScoreboardPanel";

    #region SP Details

    /// <summary>
    /// Header and column titles for single player mode, applied by SetUp when isSinglePlayer is
    /// true.
    /// </summary>
    const string SPHeader         = "MY TOP 3 SCORES";
    const string SPHeaderColumn01 = "DATE";
    const string SPHeaderColumn02 = "SCORE";

    #endregion

    #region MP Details

    /// <summary>
    /// Header and column titles for multiplayer mode, applied by SetUp when isSinglePlayer is
    /// false.
    /// </summary>
    const string MPHeader         = "LEADERBOARD";
    const string MPHeaderColumn01 = "PLAYER NAME";
    const string MPHeaderColumn02 = "SCORE";

    #endregion

    //the header to also change depending on the amount of players that are in the game
    [SerializeField] private Text _headerLabel   = null;

    //this will change depending on sp/mp
    [SerializeField] private MiniScoreBoardRow headerRow = null;

    //static amount of rows, not changing on both modes
    [SerializeField] private MiniScoreBoardRow[] _rows   = null;

	/// <summary>
	/// Create the score card
	/// </summary>
	/// <returns>The create.</returns>
	public static MiniScoreBoardManager Create()
	{
		// Stays null if the prefab has no MiniScoreBoardManager, so callers must null-check the
		// result.
		MiniScoreBoardManager scoreCard = null;

        // Get the prefab
		GameObject prefab = Resources.Load<GameObject>(PrefabPath);
        // Each lookup below returns null and logs an error instead of throwing, so a missing
        // prefab, tag or holder never stops the caller.
        if (prefab == null)
        {
			Debug.LogErrorFormat("Prefab at path '{0}' wasn't found", PrefabPath);
            return null;
        }

        // Search for the main canvas
        GameObject mainCanvas = GameObject.FindGameObjectWithTag("MainCanvas");
        if (mainCanvas == null)
        {
			Debug.LogErrorFormat("Main canvas wasn't found. The defined tag can have typos");
            return null;
        }

        // We want to be sure it is in the correct hierarchy
        GameUIHolder parent = mainCanvas.GetComponentInChildren<GameUIHolder>();
        if(parent == null)
        {
			Debug.LogErrorFormat("The parent with the GameUIHolder component wasn't found.");
            return null;
        }

        // Instantiating under the GameUIHolder keeps the board in the same sibling ordering as the
        // other panels Init positions against.
        GameObject go = GameObject.Instantiate(prefab, parent.transform);
		scoreCard = go.GetComponent<MiniScoreBoardManager>();

		if (scoreCard != null)
		{
			scoreCard.Init();
		}

		return scoreCard;
	}

	/// <summary>
	/// Runs once right after instantiation; the board is hidden until Display(true) is called.
	/// </summary>
	void Init()
	{
    	// We start disabled
        Display(false);     
        
        //needs to be lower than the player name pop up
        transform.SetSiblingIndex(4);
	}

    /// <summary>
    /// Set up both the header panel and rows, must recall everytime a new round is called
    /// </summary>
    public void SetUp(bool isSinglePlayer)
    {
        /// setting header label components dynamically
        if(isSinglePlayer)
        {
            _headerLabel.text = SPHeader;

            // Header columns are 0-based here, unlike UpdateDataRow which takes a 1-based column.
            UpdateHeaderRow(0, SPHeaderColumn01);
            UpdateHeaderRow(1, SPHeaderColumn02);
        }
        else
        {
            _headerLabel.text = MPHeader;

            UpdateHeaderRow(0, MPHeaderColumn01);
            UpdateHeaderRow(1, MPHeaderColumn02);
        }

        //setting up all the rows
        foreach (var row in _rows)
        {
            //have default empty data at the start as default
            //the manager will call Update on each separate row
            row.FillInRowAtColumn(0, string.Empty); 
			// Clearing both columns means rows left unfilled by the caller show as blank rather
			// than keeping a previous round's data.
			row.FillInRowAtColumn(1, string.Empty);
        }
    }

    /// <summary>
    /// Use this to update the header row columns
    /// </summary>
    /// <param name="whichColumn"> what index on which column's text object to update</param>
    /// <param name="newData">new string to fill the column with</param>
    void UpdateHeaderRow(int whichColumn, string newData) 
    { 
        headerRow.FillInRowAtColumn(whichColumn, newData);
    }


    /// <summary>
    /// Use this method when we want to update a row set using this manager
    /// </summary>
    /// <param name="whichRow">this needs to be the row number from the mini board</param>
    /// <param name="whichColumn"> this index is 1-based ! not 0</param>
    public void UpdateDataRow(int whichRow, int whichColumn, string newData) 
    {
        // Converts the caller's 1-based column to the row's 0-based index, so column 1 fills index
        // 0 and column 2 fills index 1; column 0 becomes -1 and is ignored by the row.
        int colIndex = whichColumn - 1;

        // Out-of-range rows are silently ignored rather than throwing.
        if (whichRow < 0 || whichRow >= _rows.Length) return;
        _rows[whichRow].FillInRowAtColumn(colIndex ,newData);
    }

    /// <summary>
    /// Whether the board is shown or not
    /// </summary>
    public void Display(bool display)
    {
        gameObject.SetActive(display);
    }
}
