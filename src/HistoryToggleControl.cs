/*
 * Shows one of two labels depending on the Toggle's isOn. Start sets the first state, and
 * OnToggled must be hooked to the toggle event.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class HistoryToggleControl : MonoBehaviour
{
	private Toggle _toggle;

	[SerializeField] private Text _activeText;
	[SerializeField] private Text _notActiveText;

	private void Start()
	{
		OnToggled();
	}

	public void OnToggled()
	{
		// Fetched lazily so OnToggled works even if it is called before Start.
		if (_toggle == null)
			_toggle = GetComponent<Toggle>();

		_activeText.gameObject.SetActive(_toggle.isOn);
		_notActiveText.gameObject.SetActive(!_toggle.isOn);
	}
}
