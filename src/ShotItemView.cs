/*
 * Drives one cell of the shot row: a SHOT n or TOTAL header, a score text, a units text, a
 * best-shot highlight and an optional right divider. Rows are cloned from a master with
 * CloneItself and blanked by Reset. SetScore chooses the layout from the points type: it centres
 * the score when no unit follows and shifts it when a unit is shown. It then picks the bold font
 * for the total cell and the thin font for the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShotItemView : MonoBehaviour
{
    private const string ShotHeaderFormat = "SHOT {0}";
    private const string TotalHeader = "TOTAL";
    private const string ShotScoreFormat = "{0}";
    /// <summary>
    /// Horizontal pivot used when a unit label follows the score; DefaultUnitsPivot keeps the score
    /// centred.
    /// </summary>
    private const float PivotXWhenUnitsAreShown = 0.8f;
    private const float DefaultUnitsPivot = 0.5f;

    [SerializeField] private GameObject _bestShotHighlightGo;
    [SerializeField] private Text _shotNumberTxt;
    [SerializeField] private Text _shotScoreTxt;
    [SerializeField] private Text _shotScoreUnitsTxt;
    [SerializeField] private Font _thinFont;
    [SerializeField] private Font _boldFont;
    [SerializeField] private GameObject _rightDividerGo;

    public void MarkBestShot(bool status)
    {
        _bestShotHighlightGo.SetActive(status);
    }

    /// <summary>
    /// Example: shotNumber 3 gives "SHOT 3"; with total true the number is ignored and "TOTAL" is
    /// shown.
    /// </summary>
    public void SetShotNumber(int shotNumber, bool total = false)
    {
        _shotNumberTxt.text = !total ? string.Format(ShotHeaderFormat, shotNumber) : TotalHeader;
    }

    /// <summary>
    /// For YARDS, the exact string "0" shows "OB" centred with no unit, while "0.0" would not
    /// match. POINTS adds "PTS", and INCHES shows the value centred with no unit. Any other type
    /// leaves the texts unchanged but still sets the font.
    /// </summary>
    public void SetScore(string scoreString, CGameScoreCard.POINTS_TYPE pointsType, bool isTotal = false)
    {
        switch (pointsType)
        {
            case CGameScoreCard.POINTS_TYPE.YARDS:
                if (scoreString.Equals("0"))
                {
                    _shotScoreTxt.GetComponent<RectTransform>().pivot = new Vector2(DefaultUnitsPivot, DefaultUnitsPivot);
                    _shotScoreTxt.text = "OB";
                    _shotScoreUnitsTxt.text = string.Empty;
                }
                else
                {
                    _shotScoreTxt.GetComponent<RectTransform>().pivot = new Vector2(PivotXWhenUnitsAreShown, DefaultUnitsPivot);
                    _shotScoreTxt.text = string.Format(ShotScoreFormat, scoreString);
                    _shotScoreUnitsTxt.text = UnitsConverter.CurrentDistanceUnitsShort;
                }

                break;

            case CGameScoreCard.POINTS_TYPE.POINTS:
                _shotScoreTxt.GetComponent<RectTransform>().pivot = new Vector2(PivotXWhenUnitsAreShown, DefaultUnitsPivot);
                _shotScoreTxt.text = string.Format(ShotScoreFormat, scoreString);
                _shotScoreUnitsTxt.text = "PTS";
                break;

            case CGameScoreCard.POINTS_TYPE.INCHES:
                _shotScoreTxt.GetComponent<RectTransform>().pivot = new Vector2(DefaultUnitsPivot, DefaultUnitsPivot);
                _shotScoreTxt.text = string.Format(ShotScoreFormat, scoreString);
                _shotScoreUnitsTxt.text = string.Empty;
                break;
        }

        // The total cell is shown in the bold font, every other cell in the thin one.
        var font = !isTotal ? _thinFont : _boldFont;
        _shotScoreUnitsTxt.font = font;
        _shotScoreTxt.font = font;
    }

    public void EnableRightDivider()
    {
        if (_rightDividerGo != null)
            _rightDividerGo.SetActive(true);
    }

    /// <summary>
    /// The clone is placed under the same parent as this item and activated whatever this item's
    /// state. With reset true its score texts and highlight are cleared, and null is returned if
    /// the copy has no ShotItemView.
    /// </summary>
    public ShotItemView CloneItself(bool reset)
    {
        GameObject itemGo = Instantiate(gameObject, transform.parent);
        itemGo.SetActive(true);
        ShotItemView itemView = itemGo.GetComponent<ShotItemView>();

        if (reset && itemView != null)
            itemView.Reset();

        return itemView;
    }

    /// <summary>
    /// Clears only the score texts and the highlight; the shot label, divider, font and pivot keep
    /// their last values.
    /// </summary>
    public void Reset()
    {
        _shotScoreTxt.text = string.Empty;
        _shotScoreUnitsTxt.text = string.Empty;
        MarkBestShot(false);
    }
}
