/*
 * A slider toggle that, when marked as the player switch, pushes the handedness choice into the
 * game settings at start and on every change.
 */
using UnityEngine;

public class CustomSwitch : SliderToggle
{
	[SerializeField]
	private bool _isPlayer;

	protected override void Start()
	{
		base.Start();
		onValueChanged.AddListener(OnValueChanged);

		// The first call brings the settings in line with the serialized value before the user
		// touches the switch.
		OnValueChanged(value);
	}

	private void OnValueChanged(float newVal)
	{
		if (_isPlayer && CGameManager.instance != null)
			CGameManager.instance.UiHolder.GameSettings.UpdateHandnessValue(value <= 0.5f);
	}
}
