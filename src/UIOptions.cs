using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the challenge setup screen. Single player pages through _panelListSP and multiplayer
/// through _panelListMP. Once the start button is pressed, isReadyForGameStart turns true and the
/// chosen rounds, distance, difficulty and handedness can be read.
/// </summary>
public class UIOptions : MonoBehaviour
{
	private const string PathToPrefab = "Prefabs/Challenge/ChallengeSettings";
	/// <summary>
	/// Sets the size of the handedness list and the highest player number GetPlayerHandedness
	/// accepts.
	/// </summary>
	private const int MaxPlayersNumber = 6;

	public enum PLAYER_SELECT
	{
		ROOT,
		SINGLE_PLAYER,
		MULTIPLAYER,
	}

	private PLAYER_SELECT _playerSelect = PLAYER_SELECT.ROOT;

	private List<GameObject> _panelListSP;      // list of panels to display in sequence for SP
	private List<GameObject> _panelListMP;      // list of panels to display in sequence for MP
	/// <summary>
	/// Index into whichever panel list _playerSelect picks. The two lists share it, and only
	/// ClearPanelList resets it to 0.
	/// </summary>
	private int _panelListIterator = 0;			// iterator for panel page list

	// panels
	[SerializeField]
	private GameObject _playerSelectPanel;
	[SerializeField]
	private GameObject _numPlayersPanel;
	[SerializeField]
	private GameObject _handnessPanel;

	// settings containers
	[SerializeField]
	private ChallengeSettingsContainer _closestToPinSetting;		// contains all the input UI elements for closest to pin setting
    [SerializeField]
    private ChallengeSettingsContainer _longDriveSettings;         // contains all the input UI elements for long drive settings
    [SerializeField]
    private ChallengeSettingsContainer _targetPracticeSettings;    // contains all the input UI elements for target practice settings

	[SerializeField]
	private ChallengeSettingsContainer _closestToPinSettingMulti;       // contains all the input UI elements for multiplayer closest to pin setting
	[SerializeField]
	private ChallengeSettingsContainer _longDriveSettingsMulti;         // contains all the input UI elements for multiplayer long drive settings
	[SerializeField]
	private ChallengeSettingsContainer _targetPracticeSettingsMulti;    // contains all the input UI elements for multiplayer target practice settings


    // game type name image
    [SerializeField]
    private GameObject _closestToPinHeader;         // header text for closest to pin
    [SerializeField]
    private GameObject _longDriveHeader;            // header text for longdrive
    [SerializeField]
    private GameObject _targetPracticeHeader;       // header text for target practice

	[SerializeField]
	private CustomSwitch[] _customHandednessSwitches;

	// start game btn
	[SerializeField]
	private CommonChallengeButtonsState _commonBtnsState;

	// Tile Anchors
	[SerializeField]
	private GameObject _anchors;

	// variables that hold challenge information
	private bool _startGame = false;
	private int _yardsToPin = 150;              // store the number of yards to pin
	private int _numberOfRounds = 3;            // store the number of rounds for that challenge
	private LongDriveGameType.LONGDRIVE_DIFFICULTY _longDriveDifficulty = LongDriveGameType.LONGDRIVE_DIFFICULTY.EASY;          // difficulty setting for long drive
	private TargetPracticeGameType.TARGET_DIFFICULTY _targetDifficulty = TargetPracticeGameType.TARGET_DIFFICULTY.EASY;         // difficulty setting for target practice

	public bool isReadyForGameStart
	{
		get 
		{
			return _startGame; 
		}
	}

	private int _playersPlaying = 0;
	public int playersPlaying
	{
		get { return _playersPlaying; }
	}
	private IList<bool> _playerHandedness;

	private bool _shutDownRequested = false;

    private void Awake()
    {
        // Fills one false (right-handed) entry per possible player, so the list can be indexed by
        // player before any switch has been read.
        _playerHandedness = new List<bool>();
        for (int i = 0; i < MaxPlayersNumber; ++i)
        {
            _playerHandedness.Add(false);
        }
    }


    // Use this for initialization
    void Start()
	{
		var playerLeftyHanded = ApplicationDataManager.instance.GetPlayerHandednessIsLefty();
		for(var i = 0; i < _customHandednessSwitches.Length; ++i)
		{
			if(i == 0)
			{
				// Switch 0 mirrors the stored handedness (0 for lefty, 1 for righty). Every other
				// player starts at 1.
				_customHandednessSwitches[i].value = playerLeftyHanded ? 0f : 1f;
			}
			else
			{
				_customHandednessSwitches[i].value = 1f;
			}
		}
	}

	/// <summary>
	/// Returns null and logs if the prefab or a MainCanvas-tagged object is missing, so callers
	/// must check the result.
	/// </summary>
	public static UIOptions Create()
	{
		var prefab = Resources.Load<GameObject>(PathToPrefab);
		if(prefab == null)
		{
			Debug.LogError("There is no prefab on path: " + PathToPrefab);
			return null;
		}

		var canvas = GameObject.FindGameObjectWithTag("MainCanvas");
		if(canvas == null)
		{
			Debug.LogError("UIOptions.Create(): canvas wasn't found on the scene.");
			return null;
		}

		return Instantiate(prefab, canvas.transform).GetComponent<UIOptions>();
	}


	///
	/// This function is called when the game is first started. We want to initialize UI settings based on the game type its trying to play.
	/// Typically we also just have parentPanel UI pages, and we want to load up the page for single or multiplayer. 
	///
	public void InitialSetUp()
	{
        _targetPracticeHeader.gameObject.SetActive(false);
        _closestToPinHeader.gameObject.SetActive(false);
        _longDriveHeader.gameObject.SetActive(false);

		// Practice only fixes the player count and shows no header. Each challenge type shows its
		// own header.
		switch (CGameManager.instance.currentGameType)
		{
		case CGameManager.GAME_RULES_TYPE.Practice:
			{
				SetUpPracticeMode();
				break;
			}
		case CGameManager.GAME_RULES_TYPE.Bullseye:
			{
				_targetPracticeHeader.gameObject.SetActive(true);
				break;
			}
		case CGameManager.GAME_RULES_TYPE.ClosestToPin:
			{
				_closestToPinHeader.gameObject.SetActive(true);
				break;
			}
		case CGameManager.GAME_RULES_TYPE.LongDrive:
			{
				_longDriveHeader.gameObject.SetActive(true);
				break;
			}
		}

		// Appends to the panel lists without clearing them, so running this twice without
		// ClearPanelList repeats pages.
		SetUpPanelList();
	}

	///
	/// Called from a Coroutine prior to starting the game. 
	///
	private void StartGame()
	{
		// With zero players the ready flag is never set, so the game cannot start.
		if(_playersPlaying > 0)
		{
			_startGame = true;
		}
	}
		
	public LongDriveGameType.LONGDRIVE_DIFFICULTY GetDifficultyLongDrive()
	{
		return _longDriveDifficulty;
	}

	public TargetPracticeGameType.TARGET_DIFFICULTY GetDifficultyTarget()
	{
		return _targetDifficulty;
	}

	public int GetYardsToPin()
	{
		return _yardsToPin;
	}

	public int GetNumberOfRounds()
	{
		return _numberOfRounds;
	}

	public bool IsSinglePlayerGame()
	{
		return _playerSelect == PLAYER_SELECT.SINGLE_PLAYER;
	}

	public bool shutDownRequested
	{
		get
		{
			return _shutDownRequested; 
		}
	}

	void SetUpPracticeMode()
	{
		_playersPlaying = 1;
	}

	public void SelectTwoPlayerGame()
	{
		_playersPlaying = 2;
	}

	public void SelectThreePlayerGame()
	{
		_playersPlaying = 3;
	}

	public void SelectFourPlayerGame()
	{
		_playersPlaying = 4;
	}

	public void SelectFivePlayerGame()
	{
		_playersPlaying = 5;
	}

	public void SelectSixPlayerGame()
	{
		_playersPlaying = 6;
	}

	/// <summary>
	/// Parses the custom handedness switches and stores it in the handedness list
	/// </summary>
	private void UpdatePlayerHandednessArray()
	{
		for (int i = 0; i < _customHandednessSwitches.Length; ++i)
		{
			// A switch at its minimum means lefty. Switches past the list size are ignored.
			if( i >= _playerHandedness.Count)
			{
				continue;
			}
			_playerHandedness[i] = _customHandednessSwitches[i].value == _customHandednessSwitches[i].minValue;
		}
	}

	public bool GetPlayerHandedness(int player)
	{
		// Player numbers are 1-based: 1..6 map to indices 0..5. A player of 0 or above 6 logs an
		// error and returns false.
		if(player == 0 || player > MaxPlayersNumber)
		{
			Debug.LogError("UIOptions.GetPlayerHandedness, value out of bounds. returning false: " + player);
			return false;
		}
		return _playerHandedness[player-1];
	}

	public void ExitSession()
	{
        if(CGameManager.instance != null)
		    CGameManager.instance.RequestShutdown( false );
	}

	void SetUpTargetPractice( int numRounds, int difficulty, int ydsToPin )
	{
		_numberOfRounds = numRounds;
		_yardsToPin = ydsToPin;

		// 1, 2, 3 map to EASY, MEDIUM, HARD. Any other value keeps the previous difficulty.
		switch (difficulty)
		{
		case 1:
			{
				_targetDifficulty = TargetPracticeGameType.TARGET_DIFFICULTY.EASY;
				break;
			}
		case 2:
			{
				_targetDifficulty= TargetPracticeGameType.TARGET_DIFFICULTY.MEDIUM;
				break;
			}
		case 3:
			{
				_targetDifficulty = TargetPracticeGameType.TARGET_DIFFICULTY.HARD;
				break;
			}
		}

		_anchors.SetActive(false);
		// The coroutine is started by name, so it only runs while a method called "Wait" exists.
		StartCoroutine ("Wait");
	}

	void SetUpLongDrive( int numRounds, int difficulty)
	{
		_numberOfRounds = numRounds;

		switch (difficulty)
		{
		case 1:
			{
				_longDriveDifficulty = LongDriveGameType.LONGDRIVE_DIFFICULTY.EASY;
				break;
			}
		case 2:
			{
				_longDriveDifficulty = LongDriveGameType.LONGDRIVE_DIFFICULTY.MEDIUM;
				break;
			}
		case 3:
			{
				_longDriveDifficulty = LongDriveGameType.LONGDRIVE_DIFFICULTY.HARD;
				break;
			}
		}

		_anchors.SetActive(false);
		StartCoroutine ("Wait");
	}

	void SetUpClosestToPin( int numRounds, int ydsToPin )
	{
		_numberOfRounds = numRounds; 
		_yardsToPin = ydsToPin;

		_anchors.SetActive (false);
		StartCoroutine ("Wait");
	}

	public void SettingsToToggles()
	{
		_handnessPanel.SetActive(true);

		_closestToPinSettingMulti.gameObject.SetActive(false);
		_targetPracticeSettingsMulti.gameObject.SetActive(false);
		_longDriveSettingsMulti.gameObject.SetActive(false);
	}

	//
	// Coroutine that starts the game after a zero-second wait
	//
	IEnumerator Wait()
	{
		// Even a zero wait yields, so StartGame runs on a later frame, not inside the button
		// click.
		yield return new WaitForSeconds(0);
		StartGame();
	}

	public bool IsTutorialActive()
	{
		return false;
	}

	public void TurnOffTutorial()
	{
	}

	public void FadeOutTutorial()
	{
	}

#region UI_FLOW
	public void DoSPGameOptions()
	{
		_playerSelect = PLAYER_SELECT.SINGLE_PLAYER;
		_playersPlaying = 1;
		UpdatePlayerHandednessArray();
		NextPage();
	}

	public void DoMPGameOptions()
	{
		_playerSelect = PLAYER_SELECT.MULTIPLAYER;
		NextPage();
	}

	public void NextPage()
	{
		switch (_playerSelect)
		{
		case PLAYER_SELECT.SINGLE_PLAYER:
			MoveToNextPanel(_panelListSP);	
			// Passes the page index and whether it is the last page, so the shared buttons can
			// switch to their start-game state.
			_commonBtnsState.SetState(_panelListIterator, _panelListIterator == _panelListSP.Count - 1);
			break;
		case PLAYER_SELECT.MULTIPLAYER:
			// In multiplayer, the page advance is blocked while fewer than two players are chosen
			// on the player-count page.
			if(NextPanelSpecialHandlingMP())
			{
			    MoveToNextPanel(_panelListMP);	
				_commonBtnsState.SetState(_panelListIterator, _panelListIterator == _panelListMP.Count - 1);
			}
			break;
		}
	}

	public void PreviousPage()
	{
		switch (_playerSelect)
		{
		case PLAYER_SELECT.SINGLE_PLAYER:
			MoveToPreviousPanel(_panelListSP);
			_commonBtnsState.SetState(_panelListIterator, _panelListIterator == _panelListSP.Count - 1);
			break;
		case PLAYER_SELECT.MULTIPLAYER:
			MoveToPreviousPanel(_panelListMP);
			_commonBtnsState.SetState(_panelListIterator, _panelListIterator == _panelListMP.Count - 1);
			break;
		}
	}

	/// <summary>
	/// Hides the current panel and moves to the next panel in the list.
	/// </summary>
	private void MoveToNextPanel(IList<GameObject> list)
	{
		list[_panelListIterator].SetActive(false);
			
		++_panelListIterator;
		// Clamps at the last page. That panel is hidden and shown again, so it stays visible.
		if(_panelListIterator >= list.Count)
			_panelListIterator = list.Count - 1;
			
		list[_panelListIterator].SetActive(true);
	}

	/// <summary>
	/// Hides the current panel and moves to the previous panel in the list.
	/// </summary>
	private void MoveToPreviousPanel(IList<GameObject> list)
	{
		list[_panelListIterator].SetActive(false);

		--_panelListIterator;
		// Clamps at the first page in the same way.
		if(_panelListIterator < 0)
			_panelListIterator = 0;

		list[_panelListIterator].SetActive(true);
	}

	///
	/// Tacky way of handling special cases when transitioning to a next panel.
	/// In this case, we want to enable additional UI elements if the user has selected multiple players,
	/// as well as update the array of booleans that holds which player is lefty.
	/// 
	private bool NextPanelSpecialHandlingMP()
	{
		// Panels are matched by GameObject name, so every panel needs a distinct name.
		if(_panelListMP[_panelListIterator].name == _numPlayersPanel.name)
		{
			if(_playersPlaying >= 2)
			{
				//Disable all handedness toggles, then parse through only the ones that are activated.
				foreach(var handednessSwitch in _customHandednessSwitches)
					handednessSwitch.transform.parent.gameObject.SetActive(false);

				// Needs at least _playersPlaying switches. Each switch's parent is the row that
				// gets toggled.
				for(var i = 0; i < _playersPlaying; ++i)
					_customHandednessSwitches[i].transform.parent.gameObject.SetActive(true);

				return true;
			}
			else
			{
				return false;
			}
		}
		else if(_panelListMP[_panelListIterator].name == _handnessPanel.name) 
		{
			UpdatePlayerHandednessArray();
			return true;
		}

		return true;
	}

	private void ClearPanelList()
	{
		if(_panelListSP != null)
			_panelListSP.Clear();

		if(_panelListMP != null)
			_panelListMP.Clear();

		_panelListIterator = 0;
	}

	/// <summary>
	/// Sets up the list of UI panels that represents what someone should see for a game type.
	/// </summary>
	private void SetUpPanelList()
	{
		if(_panelListSP == null)
			_panelListSP = new List<GameObject>();

		if(_panelListMP == null)
			_panelListMP = new List<GameObject>();

		// SP order is player select, then settings. MP order is player select, player count,
		// handedness, then settings. Practice adds no settings page.
		_panelListSP.Add(_playerSelectPanel);
		_panelListMP.Add(_playerSelectPanel);

		_panelListMP.Add(_numPlayersPanel);
		_panelListMP.Add(_handnessPanel);

		switch(CGameManager.instance.currentGameType)
		{
			case CGameManager.GAME_RULES_TYPE.ClosestToPin:
				_panelListSP.Add(_closestToPinSetting.gameObject);
				_panelListMP.Add(_closestToPinSettingMulti.gameObject);
				break;
			case CGameManager.GAME_RULES_TYPE.LongDrive:
				_panelListSP.Add(_longDriveSettings.gameObject);
				_panelListMP.Add(_longDriveSettingsMulti.gameObject);
				break;
			case CGameManager.GAME_RULES_TYPE.Bullseye:
				_panelListSP.Add(_targetPracticeSettings.gameObject);
				_panelListMP.Add(_targetPracticeSettingsMulti.gameObject);
				break;
		}
	}

	public void Reset()
	{
		CGameManager.instance.RequestShutdown( true );
	}
#endregion

#region UI_BTN_EVTS

	public void OnStartGameBtnClick()
	{
		switch(_playerSelect)
		{
			case PLAYER_SELECT.SINGLE_PLAYER:
				SetUpGame(false);
				break;
			case PLAYER_SELECT.MULTIPLAYER:
				SetUpGame(true);
				break;
		}
	}

	private void SetUpGame(bool isMp)
	{
		ChallengeSettingsContainer settings = null;

		// Switches on CGameSelectManager.GameSelected, while the pages were built from
		// CGameManager.currentGameType, so the two must agree. Practice has no settings page, so
		// it starts with the stored hand.
		switch (CGameSelectManager.GameSelected)
		{
			case CGameManager.GAME_RULES_TYPE.Practice:
				_anchors.SetActive(false);
				StartCoroutine("Wait");
				break;
			case CGameManager.GAME_RULES_TYPE.ClosestToPin:
				settings = isMp ? _closestToPinSettingMulti : _closestToPinSetting;
				SetUpClosestToPin(settings.GetRoundsNumber(), GetYardsToPin(settings));
				break;
			case CGameManager.GAME_RULES_TYPE.LongDrive:
				settings = isMp ? _longDriveSettingsMulti : _longDriveSettings;
				SetUpLongDrive(settings.GetRoundsNumber(), settings.GetDifficulty());
				break;
			case CGameManager.GAME_RULES_TYPE.Bullseye:
				settings = isMp ? _targetPracticeSettingsMulti : _targetPracticeSettings;
				SetUpTargetPractice(settings.GetRoundsNumber(), settings.GetDifficulty(), GetYardsToPin(settings));
				break;
		}

        // handedness needs to be set from the settings container in SP mode as there is no such UI page
        if (!isMp && settings != null)
            CGameManager.instance.UiHolder.GameSettings.UpdateHandnessValue(settings.IsPlayerLefty());
    }

	private int GetYardsToPin( ChallengeSettingsContainer settings )
	{
		// In metric mode the entered distance is converted and rounded to whole yards, for example
		// 109.4 becomes 109. Otherwise the value is already yards.
		return UnitsConverter.Instance.IsMetricsEnabled
			? Mathf.RoundToInt(UnitsConverter.Instance.ConvertToYards(settings.GetDistance()))
			: settings.GetDistance();
	}

#endregion
}
