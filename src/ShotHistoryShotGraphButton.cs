/*
 * Toggle-driven shot entry for the shot history graph. Init fills the number and distance labels
 * and stores the row and callback. Each toggle change plays a checkmark animation, recolors the
 * shot number and reports the new state together with the row. The last animation state is kept so
 * that OnEnable can replay it when the object is reactivated.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ShotHistoryShotGraphButton : MonoBehaviour
{
    public System.Action<bool> OnShotGraphSelected;

    [SerializeField]
    private Graphic _checkmarkImage;
    [SerializeField]
    private Graphic _animCheckmarkImage;
    [SerializeField]
    private Animator _checkmarkAnimator;
    [SerializeField]
    private Text _shotNumber;
    [SerializeField]
    private Text _shotDistance;

    private Toggle _toggle;

    private const string AnimStateSelect = "Select";
    private const string AnimStateUnselect = "Unselect";
    private const string AnimStateIsHidden = "IsHidden";

    public Color SelectionColor
    {
        set
        {
            // Both checkmark graphics get the same color, so the static and animated checkmarks
            // always match.
            _animCheckmarkImage.color = _checkmarkImage.color = value;
        }
    }

    Color _defaultTextColor;
    System.Action<bool, ShotHistoryRowView> _graphShotSelectedAction;
    ShotHistoryRowView _rowVew;
    string _animState;

    private void Awake()
    {
        // Awake runs before the first OnEnable, so a fresh button starts in the hidden checkmark
        // state.
        _animState = AnimStateIsHidden;
    }

    void Start()
    {
        _toggle = GetComponent<Toggle>();
        // The original label color is saved here so OnToggled can restore it when the shot is
        // deselected.
        _defaultTextColor = _shotNumber.color;
    }

    private void OnEnable()
    {
        // An unselected state replays as hidden, so re-enabling does not rerun the unselect
        // animation; a selected state replays Select.
        _checkmarkAnimator.Play(_animState.Equals(AnimStateUnselect) ? AnimStateIsHidden : _animState);
    }

    public void Init(ShotHistoryRowView rowView, System.Action<bool, ShotHistoryRowView> graphShotSelectedAction)
    {
        _shotNumber.text = rowView.ShotNumber;
        _shotDistance.text = string.Format("{0} {1}", rowView.TotalDistance, UnitsConverter.CurrentDistanceUnitsShort);
        _rowVew = rowView;
        _graphShotSelectedAction = graphShotSelectedAction;
    }

    public void OnToggled()
    {
        _animState = _toggle.isOn ? AnimStateSelect : AnimStateUnselect;
        _checkmarkAnimator.Play(_animState);
        _shotNumber.color = _toggle.isOn ? Color.white : _defaultTextColor;

        // The null-conditional call means a toggle before Init only updates the visuals.
        _graphShotSelectedAction?.Invoke(_toggle.isOn, _rowVew);
    }
}
