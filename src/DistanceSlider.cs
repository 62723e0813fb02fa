/*
 * A slider for a distance in yards, rounded to whole numbers, with two press-and-hold step
 * buttons. Start wires the slider's change event and both EventTriggers, then sets the distance to
 * 155. Pressing a button steps one yard at once and stores the time. After 0.8 s of holding,
 * Update repeats the step. Every change rounds the value, raises OnDistanceChangedEvent and
 * refreshes the label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DistanceSlider : Slider
{
	private const int StartDistanceValue = 155; // yds

	[SerializeField] private Text _distanceTxt;

	[SerializeField] private EventTrigger _decreaseEventTrigger;
	[SerializeField] private EventTrigger _increaseEventTrigger;

	/// <summary>
	/// Found with GetComponent, so this refers to the component itself.
	/// </summary>
	private DistanceSlider _distSlider;

	private int _currentDistance;

	/// <summary>
	/// These bounds clamp button steps only. Dragging is limited by the slider's own min and max.
	/// </summary>
	private readonly Vector2 MinMaxDistance = new Vector2(10f, 300f); // yds

	private const float StartChangingDelay = 0.8f;
	private const float ChangingSpeed = 20f;

	private bool _decreaseBtnPressed = false;
	private bool _increaseBtnPressed = false;
	private float _startChangingTime = 0;

	private float _repeatProgress;

	public int CurrentDistance
	{
		get
		{
			return _currentDistance;
		}
	}

	public event Action<int> OnDistanceChangedEvent;

	protected override void Start()
	{
		base.Start();

		_distSlider = GetComponent<DistanceSlider>();
		if (_distSlider == null)
			return;

		_distSlider.onValueChanged.AddListener(OnDistanceSliderValueChanged);

		// Trigger entry 0 must be pointer-down and entry 1 pointer-up. A trigger list with fewer
		// than two entries throws here.
		_decreaseEventTrigger.triggers[0].callback.AddListener(OnDecreaseBtnPointerDown);
		_increaseEventTrigger.triggers[0].callback.AddListener(OnIncreaseBtnPointerDown);
		_decreaseEventTrigger.triggers[1].callback.AddListener(OnDecreaseBtnPointerUp);
		_increaseEventTrigger.triggers[1].callback.AddListener(OnIncreaseBtnPointerUp);

		_distSlider.value = StartDistanceValue;
		// The explicit call raises the event and sets the label even when the value was already
		// 155, since assigning an unchanged value does not fire onValueChanged.
		OnDistanceSliderValueChanged(_distSlider.value);
	}

	private void Update()
	{
		if (!_decreaseBtnPressed && !_increaseBtnPressed)
			return;

		// No repeats until the button has been held for StartChangingDelay seconds.
		if (Time.time - _startChangingTime < StartChangingDelay)
			return;

		// At 20 per second, _repeatProgress reaches 1 about every 0.05 s, giving roughly 20 steps per
		// second.
		_repeatProgress += Time.deltaTime * ChangingSpeed;

		if (_repeatProgress >= 1.0f)
		{
			// Resetting to zero drops any overshoot, so a long frame still gives only one step.
			_repeatProgress = 0;

			// If both buttons are held, both steps run and the distance stays the same, apart from
			// clamping at the ends.
			if (_decreaseBtnPressed)
				OnDecreaseDistanceBtnClicked();

			if (_increaseBtnPressed)
				OnIncreaseDistanceBtnClicked();
		}
	}

	private void UpdateDistanceLabel()
	{
		_distanceTxt.text = _currentDistance.ToString();
	}

	private void OnDistanceSliderValueChanged(float newVal)
	{
		// RoundToInt rounds halves to even, so 152.5 becomes 152 and 153.5 becomes 154.
		_currentDistance = Mathf.RoundToInt(newVal);

		if (OnDistanceChangedEvent != null)
			OnDistanceChangedEvent(_currentDistance);

		UpdateDistanceLabel();
	}

	private void OnIncreaseDistanceBtnClicked()
	{
		// At 300, one more step clamps back to 300, so holding at the limit keeps setting the same
		// value.
		_distSlider.value = Mathf.Clamp(_distSlider.value + 1.0f, MinMaxDistance.x, MinMaxDistance.y);
	}

	private void OnDecreaseDistanceBtnClicked()
	{
		_distSlider.value = Mathf.Clamp(_distSlider.value - 1.0f, MinMaxDistance.x, MinMaxDistance.y);
	}

	private void OnIncreaseBtnPointerUp(BaseEventData arg0)
	{
		_increaseBtnPressed = false;
	}

	private void OnDecreaseBtnPointerUp(BaseEventData arg0)
	{
		_decreaseBtnPressed = false;
	}

	private void OnIncreaseBtnPointerDown(BaseEventData arg0)
	{
		_increaseBtnPressed = true;
		OnIncreaseDistanceBtnClicked();
		// The timestamp is taken at press time, so repeating starts 0.8 s after the first
		// immediate step.
		_startChangingTime = Time.time;
	}

	private void OnDecreaseBtnPointerDown(BaseEventData arg0)
	{
		_decreaseBtnPressed = true;
		OnDecreaseDistanceBtnClicked();
		_startChangingTime = Time.time;
	}
}
