/*
 * Shows one round's slot in a row of shot results: a round number, then either a score with
 * optional units or a no-score icon. New slots are cloned beside an existing one under the same
 * parent, and can be cleared at once so the icon shows until a score is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnItemView : MonoBehaviour
{
    #region Inspector variables

    [SerializeField] private Text _roundNumberTxt = null;
    [SerializeField] private Text _roundScoreTxt  = null;
    [SerializeField] private Text _roundScoreUnitsTxt  = null;
    [SerializeField] private GameObject _noScoreIcon = null;

    #endregion

    /// <summary>
    /// Clone this shot item view.
    /// </summary>
    public TurnItemView CloneItself(bool reset)
    {
        // The clone gets the source's parent, so it lands as a sibling in the same layout, and it
        // is activated so it shows even when the source is inactive.
        GameObject go = GameObject.Instantiate(this.gameObject, this.transform.parent);
        go.SetActive(true);

        TurnItemView item = go.GetComponent<TurnItemView>();

        if (reset && item != null)
            item.Reset();

        return item;
    }

    /// <summary>
    /// Sets the round number.
    /// </summary>
    /// <param name="roundNumber">Round number.</param>
    public void SetRoundNumber(int roundNumber)
    {
        _roundNumberTxt.text = string.Format("{0}", roundNumber);
    }

    /// <summary>
    /// Sets the round score.
    /// </summary>
    /// <param name="score">Score.</param>
    public void SetRoundScore(string score, string units = "")
    {
        _roundScoreTxt.text = score;
        _roundScoreTxt.gameObject.SetActive(true);
        _noScoreIcon.SetActive(false);

        // Null or empty units hide the units label, so SetRoundScore("12") shows just the score.
        _roundScoreUnitsTxt.gameObject.SetActive(!string.IsNullOrEmpty(units));
        _roundScoreUnitsTxt.text = units;
    }


    /// <summary>
    /// Reset this item
    /// </summary>
    public void Reset()
    {
        // The text values are left in place, since SetRoundScore overwrites both before showing
        // them again.
        _roundScoreTxt.gameObject.SetActive(false);
        _roundScoreUnitsTxt.gameObject.SetActive(false);
        _noScoreIcon.SetActive(true);
    }
}
