/*
 * Colors a set of graphics with the on or off color whenever the Toggle changes, and applies the
 * current state at start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleColorExtension : MonoBehaviour
{
	[SerializeField]
	private Graphic[] _toggleGraphics;
	[SerializeField]
	private Color _onColor;
	[SerializeField]
	private Color _offColor;

	private Toggle _toggle;

	private void Start()
	{
		_toggle = GetComponent<Toggle>();
		_toggle.onValueChanged.AddListener(OnToggle);

		// The direct call colors the graphics for the starting isOn, since the listener fires only
		// on later changes.
		OnToggle(_toggle.isOn);
	}

	private void OnToggle(bool isOn)
	{
		foreach (var graphic in _toggleGraphics)
		{
			graphic.color = isOn ? _onColor : _offColor;
		}
	}
}
