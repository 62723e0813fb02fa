/*
 * Collects challenge settings from UI controls and caches them for other code to read through the
 * public getters. Start seeds the defaults, reads the saved handedness, numbers the difficulty
 * toggles and subscribes to each control's change event. After that, the handlers overwrite the
 * cached fields as the player edits. Until Start has run, the getters return the field defaults.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeSettingsContainer : MonoBehaviour
{
	private const int DefRoundsNumber = 3;
	private const int MaxRoundsNumber = 6;
	private const int EasyDifficultyId = 1;
	private const int MediumDifficultyId = 2;
	private const int HardDifficultyId = 3;

	[SerializeField] private CustomSwitch _roundsNumberSwitch;
	[SerializeField] private CustomSwitch _playerHandednessSwitch;
	[SerializeField] private DistanceSlider _distanceSlider;
	[SerializeField] private CustomDifficultyToggle[] _difficultyTogglesArray;

	private int _difficulty;
	private int _roundsNumber;
	private int _distance;
	private bool _isLefty;
	private ToggleGroup _difficultyTogglesGroup;



	private void Start()
	{
		_roundsNumber = DefRoundsNumber;

		if (_distanceSlider != null)
		{
			_distance = _distanceSlider.CurrentDistance;
			_distanceSlider.OnDistanceChangedEvent += OnDistanceChangedEventHandler;
		}

		if (_roundsNumberSwitch != null)
			_roundsNumberSwitch.onValueChanged.AddListener(OnRoundsNumberChangedEventHandler);

		if (_playerHandednessSwitch != null)
		{
			_playerHandednessSwitch.onValueChanged.AddListener(OnPlayerHandednessChangedEventHandler);

			bool playerIsLefty = ApplicationDataManager.instance.GetPlayerHandednessIsLefty();
			// Position 0 stands for left-handed and 1 for right-handed, matching the handler's val
			// < 0.5 test.
			_playerHandednessSwitch.value = playerIsLefty ? 0 : 1;
			// Set here too, as a switch already at that value raises no change event.
			_isLefty = playerIsLefty;
		}

		if (_difficultyTogglesArray.Length > 0)
		{
			// The group is read from the first toggle only, and the difficulty handler looks up
			// the active toggle in this one group.
			_difficultyTogglesGroup = _difficultyTogglesArray[0].group;
			InitializeToggles();
		}
	}



	private void OnDistanceChangedEventHandler(int newDistance)
	{
		_distance = newDistance;
	}


	private void OnRoundsNumberChangedEventHandler(float val)
	{
		// The switch is treated as two-state: values below 0.5 give 3 rounds and any other value
		// gives 6, so 1.0 yields 6.
		_roundsNumber = val < 0.5f ? DefRoundsNumber : MaxRoundsNumber;
	}


	private void OnPlayerHandednessChangedEventHandler(float val)
	{
		_isLefty = val < 0.5f;
	}


	private void InitializeToggles()
	{
		for (int i = 0; i < _difficultyTogglesArray.Length; i++)
		{
			CustomDifficultyToggle toggle = _difficultyTogglesArray[i];
			// Difficulty ids follow array order starting at 1, so index 0 becomes 1 (easy) and
			// index 2 becomes 3 (hard).
			toggle.Difficulty = i + 1;

			if (i == 0) //Set easy by default
			{
				toggle.isOn = true;
				_difficulty = toggle.Difficulty;
			}

			toggle.OnToggleValueChangedEvent += OnDifficultyToggleValueChangedEventHandler;
		}
	}


	private void OnDifficultyToggleValueChangedEventHandler()
	{
		if (_difficultyTogglesGroup == null)
		{
			Debug.LogError("DifficultyToggleGroup is null");
			return;
		}

		// The first active toggle in the group is cast back to its own type so that its numbered
		// Difficulty can be read.
		var selectedToggle = _difficultyTogglesGroup.ActiveToggles().First();

		if (selectedToggle != null)
		{
			var difToggle = selectedToggle as CustomDifficultyToggle;

			if (difToggle != null)
				_difficulty = difToggle.Difficulty;
		}
	}


	#region Public methods

	public int GetDistance()
	{
		return _distance;
	}

	public int GetDifficulty()
	{
		return _difficulty;
	}

	public int GetRoundsNumber()
	{
		return _roundsNumber;
	}

	public bool IsPlayerLefty()
	{
		return _isLefty;
	}

	#endregion
}
