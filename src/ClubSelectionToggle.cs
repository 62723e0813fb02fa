/*
 * A club slot shown as a toggle built on a Button. Clicks only raise OnClubSelected; the actual
 * state change comes through SelectButton, which updates the visuals, stores IsOn and reports to
 * the group. Init must run before EnableButton, SelectButton or UnfixColors, since it fills
 * _toggle, _circleObj and the saved default color.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClubSelectionToggle : MonoBehaviour
{
    [SerializeField] private Text _clubName;
    [SerializeField] private Image _selectedImage;
    [SerializeField] private Image _unselectedImage;
    [SerializeField] private ClubSelectionToggleGroup _togleGroup;
    
    private Button _toggle;
    private GameObject _circleObj;
    
    public Action<ClubSelectionToggle> OnClubSelected;
    
    private Color _unselectedDefaultColor;

    private ColorBlock SelectedColorBlock = new ColorBlock()
    {
        colorMultiplier = 1,
        normalColor = new Color(0.7f, 0.7f, 0.7f, 0.5f),
        highlightedColor = new Color(0.957f, 0.957f, 0.957f, 0.47f),
        pressedColor = new Color(0.78f, 0.78f, 0.78f, 0.7f),
        disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f)
    };

    /// <summary>
    /// The normal color is fully transparent, so an unselected toggle shows no tint until it is
    /// hovered or pressed.
    /// </summary>
    private ColorBlock UnselectedColorBlock = new ColorBlock()
    {
        colorMultiplier = 1,
        normalColor = new Color(0, 0, 0, 0),
        highlightedColor = new Color(0.957f, 0.957f, 0.957f, 0.47f),
        pressedColor = new Color(0.78f, 0.78f, 0.78f, 0.7f),
        disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f)
    };
    
    public string ClubName
    {
        get
        {
            return _clubName.text;
        }
        set
        {
            _clubName.text = value;
        }
    }
        
    public bool IsOn { get; private set; }
    public bool IsFixed { get; private set; }

    private void Reset()
    {
        _clubName = transform.Find("Label").GetComponent<Text>();
        _selectedImage = transform.Find("Background").Find("Circle").Find("Checkmark").GetComponent<Image>();
        _unselectedImage = transform.Find("Background").Find("Circle").Find("Center").GetComponent<Image>();
    }

    public void Init()
    {
        _toggle = GetComponent<Button>();
        _toggle.onClick.AddListener(OnToggled);
        _circleObj = transform.Find("Background").Find("Circle").gameObject;
        IsFixed = false;
        // Saved here so UnfixColors can restore the unselected image's starting color.
        _unselectedDefaultColor = _unselectedImage.color;
    }

    public void SetSelectionColor(Color color)
    {
        _selectedImage.color = color;
    }

    public void FixColors(Color selectedColor, Color unselectedColor)
    {
        _selectedImage.color = selectedColor;
        _unselectedImage.color = unselectedColor;
        IsFixed = true;
    }

    public void UnfixColors()
    {
        // The selected color resets to the club color at index 0, not to a previously stored
        // value.
        _selectedImage.color = Club.GetClubColorByIndex(0);
        _unselectedImage.color = _unselectedDefaultColor;
        IsFixed = false;
    }

    /// <summary>
    /// Hides or shows the circle and sets whether the button can be clicked. The label is always
    /// overwritten, so a call without a name blanks it.
    /// </summary>
    public void EnableButton(bool enable, string clubName = "")
    {
        _circleObj.SetActive(enable);
        _toggle.interactable = enable;
        this._clubName.text = clubName;
    }

    public void SelectButton(bool select)
    {
        // Returns early on a repeated value, so the group is told only about real changes.
        if (IsOn == select) return;
        _selectedImage.enabled = select;
        _toggle.colors = !select ? UnselectedColorBlock : SelectedColorBlock;
        IsOn = select;
        _togleGroup.OnToggled(this, IsOn);
    }

    /// <summary>
    /// A click sends this toggle when it is off and null when it is on. IsOn stays unchanged here;
    /// with no subscriber the click does nothing.
    /// </summary>
    private void OnToggled()
    {
        if (!IsOn && OnClubSelected != null)
        {
            OnClubSelected(this);
        }
        else if (IsOn && OnClubSelected != null)
        {
            OnClubSelected(null);
        }
    }
}
