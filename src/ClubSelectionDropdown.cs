/*
 * Shows the chosen club's icon and name and opens a club selection popup to pick it.
 * OnDropdownClick subscribes to the popup's event and then activates the popup. OnClubSelected
 * removes that subscription whenever it fires, so each open of the popup handles at most one
 * answer. An empty answer keeps the earlier club.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClubSelectionDropdown : MonoBehaviour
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
	private Image _clubSelectedIcon;
	[SerializeField]
	private Image _bgImage;
	[SerializeField]
	private Text _clubName;
	[SerializeField]
	private Text _clubNumber;
	[SerializeField]
	private ClubSelectionPopup _clubSelectionPanel;

	public string ClubName { get; private set; }

	public void OnDropdownClick()
	{
		// Subscribe before showing the popup so its answer reaches OnClubSelected; the matching
		// removal happens there.
		_clubSelectionPanel.OnClubSelectedEvent += OnClubSelected;

		_clubSelectionPanel.gameObject.SetActive(true);
	}

	public void SetInteractable(bool enable)
	{
		_bgImage.color = enable ? _clubSelectedBGColor : _clubUnselectedBGColor;
		_clubName.color = enable ? _clubSelectedTextColor : _clubUnselectedTextColor;
		GetComponent<Image>().raycastTarget = enable;
		GetComponent<Button>().interactable = enable;
	}

	public void OnClubSelected(string clubName)
	{
		// Unsubscribe before the empty check, so a null or empty result still detaches this
		// handler.
		_clubSelectionPanel.OnClubSelectedEvent -= OnClubSelected;

		if (string.IsNullOrEmpty(clubName))
			return;

		// The sprite path is "_textures/clubs/" plus the high-res sprite name that Club returns
		// for this club name.
		_clubSelectedIcon.sprite = Resources.Load<Sprite>("_Textures/clubs/" + Club.GetClubHighresSpriteName(clubName));
		_clubName.text = clubName;

		ClubName = clubName;
	}
}
