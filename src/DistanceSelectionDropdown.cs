/*
 * A dropdown showing a distance picked with a slider inside a panel that opens and closes. Opening
 * lifts the panel onto its own sorting canvas. It also places a transparent full-screen blocker
 * button just below the panel on the parent canvas. Clicking the blocker runs OnDropdownClick
 * again and closes the panel. _isOpened survives disable and enable, while the blocker is
 * destroyed on disable and rebuilt on enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistanceSelectionDropdown : MonoBehaviour
{
	[SerializeField]
	private Color _clubSelectedBGColor;
	[SerializeField]
	private Color _clubUnselectedBGColor;
	[SerializeField]
	private Color _clubSelectedTextColor;
	[SerializeField]
	private Color _clubUnselectedTextColor;
	[SerializeField]
	private Text _selectedDistance;
	[SerializeField]
	private GameObject _distanceSelection;
	[SerializeField]
	private Slider _distanceSlider;
	[SerializeField]
	private Text _distanceValue;
	[SerializeField]
	private Image _bgImage;

	/// <summary>
	/// True while the selection panel is shown. OnDropdownClick flips it.
	/// </summary>
	private bool _isOpened = false;

	/// <summary>
	/// The current blocker object, or null when the panel is closed or this object is disabled.
	/// </summary>
	private GameObject _blocker;

	public float Value
	{
		get
		{
			return _distanceSlider.value;
		}
	}

	private void Start()
	{
		// Fills both labels from the slider's starting value.
		OnDistanceValueChanged();
	}

	private void OnEnable()
	{
		// An open popup gets its blocker back; OnDisable removed it with the hidden screen.
		if (_isOpened)
			AddBlocker();
	}

	private void OnDisable()
	{
		DestroyBlocker();
	}

	public void Setup(int distance, int minValue, int maxValue)
	{
		// The bounds are set before the value so the slider clamps the distance to the new range.
		// For example Setup(400, 10, 300) leaves the slider at 300.
		_distanceSlider.minValue = minValue;
		_distanceSlider.maxValue = maxValue;
		_distanceSlider.value = distance;
		_distanceValue.text = distance.ToString();
	}

	public void OnDropdownClick()
	{
		_distanceSelection.SetActive(!_isOpened);
		_isOpened = !_isOpened;

		if (_isOpened)
			AddBlocker();
		else
			DestroyBlocker();
	}

	public void SetInteractable(bool enable)
	{
		_bgImage.color = enable ? _clubSelectedBGColor : _clubUnselectedBGColor;
		_selectedDistance.color = enable ? _clubSelectedTextColor : _clubUnselectedTextColor;
		GetComponent<Image>().raycastTarget = enable;
		GetComponent<Button>().interactable = enable;
	}

	public void OnDistanceValueChanged()
	{
		// F0 prints no decimals and rounds, so 152.6 shows as "153". Both labels always get the
		// same text.
		string value = string.Format("{0:F0}", _distanceSlider.value);
		_selectedDistance.text = value;
		_distanceValue.text = value;
	}

	public void OnDistanceIncrement(float val)
	{
		// The slider clamps the sum to its own min and max.
		_distanceSlider.value += val;
		OnDistanceValueChanged();
	}

	private void AddBlocker()
	{
		// The panel gets its own canvas with a very high sorting order so it draws above the rest
		// of the UI. The raycaster lets its controls receive clicks on that canvas.
		var canvas = GetOrAddComponent<Canvas>(_distanceSelection.gameObject);
		canvas.overrideSorting = true;
		canvas.sortingOrder = 30000;
		GetOrAddComponent<GraphicRaycaster>(_distanceSelection.gameObject);
		GetOrAddComponent<CanvasGroup>(_distanceSelection.gameObject);

		var currCanvas = GetComponentInParent<Canvas>();
		var blocker = new GameObject("Blocker");
		var rect = blocker.AddComponent<RectTransform>();
		// Anchors at 0 and 1 with a zero sizeDelta stretch the blocker over the whole parent
		// canvas.
		rect.SetParent(currCanvas.transform, false);
		rect.anchorMin = Vector3.zero;
		rect.anchorMax = Vector3.one;
		rect.sizeDelta = Vector2.zero;

		var blockerCanvas = blocker.AddComponent<Canvas>();
		blockerCanvas.overrideSorting = true;
		blockerCanvas.sortingLayerID = canvas.sortingLayerID;
		// One below the panel puts the blocker between the panel and everything else, so it
		// catches clicks outside the panel only.
		blockerCanvas.sortingOrder = canvas.sortingOrder - 1;

		blocker.AddComponent<GraphicRaycaster>();
		// A clear Image is still a raycast target, so the blocker is invisible but clickable.
		blocker.AddComponent<Image>().color = Color.clear;
		var btn = blocker.AddComponent<Button>();
		btn.onClick.AddListener(OnDropdownClick);

		_blocker = blocker;
	}

	private void DestroyBlocker()
	{
		if (_blocker != null)
		{
			Destroy(_blocker);
			_blocker = null;
		}
	}

	/// <summary>
	/// Reuses an existing component, so opening the panel again does not stack duplicate Canvas,
	/// raycaster or group components.
	/// </summary>
	private static T GetOrAddComponent<T>(GameObject go) where T : Component
	{
		T result = go.GetComponent<T>();
		if (!result)
			result = go.AddComponent<T>();

		return result;
	}
}
