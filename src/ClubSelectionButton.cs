/*
 * Shows a club on a button: a known club gets its name, a high-res icon loaded from Resources
 * under "_Textures/clubs/" and a green colour scheme, while an undefined one shows "UNDEFINED",
 * the placeholder icon and a blue scheme.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClubSelectionButton : MonoBehaviour
{
    [SerializeField] private Image _clubIcon;
    
    [SerializeField] private GameObject _clubNoneIcon;

    [SerializeField] private Text _clubName;
    
    [SerializeField] private Button _button;

    [SerializeField] private Image _strokeCircle;
    
    /// <summary>
    /// Besides tinting the button, the highlighted colour of this block is copied at full opacity
    /// onto the stroke circle.
    /// </summary>
    private ColorBlock _greenColorBlock = new ColorBlock()
    {
        colorMultiplier = 1,
        normalColor = new Color32(0, 196, 66, 116),
        highlightedColor = new Color32(128, 255, 0, 150),
        pressedColor = new Color32(0, 158, 53, 190),
        disabledColor = new Color32(200, 200, 200, 128),
    };
    
    private ColorBlock _blueColorBlock = new ColorBlock()
    {
        colorMultiplier = 1,
        normalColor = new Color32(0, 92, 119, 155),
        highlightedColor = new Color32(0, 149, 193, 195),
        pressedColor = new Color32(0, 68, 66, 222),
        disabledColor = new Color32(200, 200, 200, 128),
    };

    public void SetClub(string clubName)
    {
        Club.ClubIconType iconType = Club.GetIconType(clubName);
        // Both the label and the branch below depend only on whether Club reports the icon type as
        // Undefined.
        _clubName.text = (iconType == Club.ClubIconType.Undefined) ? "UNDEFINED" : clubName;

        if (iconType != Club.ClubIconType.Undefined)
        {
            _clubIcon.sprite = Resources.Load<Sprite>("_Textures/clubs/" + Club.GetClubHighresSpriteName(clubName));
            _clubNoneIcon.SetActive(false);
            _clubIcon.gameObject.SetActive(true);
            
            // The button and stroke circle are optional, so each is checked for null and skipped
            // when unassigned, while the icon objects and label are always used.
            if(_button != null)
                _button.colors = _greenColorBlock;
            
            if (_strokeCircle != null)
                _strokeCircle.color = new Color(_greenColorBlock.highlightedColor.r, _greenColorBlock.highlightedColor.g, _greenColorBlock.highlightedColor.b, 1);
        }
        else
        {
            // Exactly one of the two icon objects is active in either branch.
            _clubNoneIcon.SetActive(true);
            _clubIcon.gameObject.SetActive(false); 
            
            if(_button != null)
                _button.colors= _blueColorBlock;
            if (_strokeCircle != null)
                _strokeCircle.color = Color.white;
        }
        
    }
}
