/*
 * Lets a Toggle be clicked only while it is off, so once on it cannot be switched off by clicking.
 * Start applies the rule to the starting state.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleInteractableExtension : MonoBehaviour
{
	private Toggle _toggle;
	
	private void Start()
	{
		_toggle = GetComponent<Toggle>();
		_toggle.onValueChanged.AddListener(OnToggle);

		OnToggle(_toggle.isOn);
	}

	private void OnToggle(bool isOn)
	{
		_toggle.interactable = !isOn;
	}
}
