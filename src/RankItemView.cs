/*
 * Drives one row of a ranking table, used either as the column header row or as a data row. Init
 * stores the header flag, then uses the game mode and CGameScoreCard.instance.pointsType to choose
 * which of the five text cells are visible and, for headers, their captions, then colours every
 * cell. Data rows are filled through the setters, and the pin-distance cell also carries points or
 * score. CloneItself copies a row under the same parent so a table can be built from one template.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankItemView : MonoBehaviour
{
    /// <summary>
    /// Captions for header rows; POINTS, SCORE and DISTANCE can also replace the pin-distance
    /// caption.
    /// </summary>
    private const string RankHeaderTxt = "RANK";
    private const string DateHeaderTxt = "DATE";
    private const string DistanceHeaderTxt = "DISTANCE";
    private const string PinDistanceHeaderTxt = "PIN DISTANCE";
    private const string PointsHeaderTxt = "POINTS";
    private const string ScoreHeaderTxt = "SCORE";
    private const string PlayerNameHeaderTxt = "PLAYER NAME";


    [SerializeField] private Text _rankTxt;
    [SerializeField] private Text _dateTxt;
    [SerializeField] private Text _distanceTxt;
    [SerializeField] private Text _pinDistanceTxt;
    [SerializeField] private Text _playerNameTxt;
    /// <summary>
    /// Shown or hidden by HighlightAsBest; no other method touches it.
    /// </summary>
    [SerializeField] private GameObject _bestScoreHighlightGo;

    public bool IsHeader { private set; get; }

    /// <summary>
    /// Header rows use the green tone and data rows the light grey, applied to all five cells at
    /// once.
    /// </summary>
    private readonly Color HeaderTextColor = new Color32(140, 198, 2, 255);
    private readonly Color ItemTextColor = new Color32(234, 238, 241, 255);

    public void Init(bool isHeader, bool isSinglePlayerGameMode)
    {
        // Visibility is set before colouring, but colours apply to hidden cells too, so switching
        // modes later needs no recolouring.
        IsHeader = isHeader;
        SetUpLabels(isSinglePlayerGameMode, isHeader);
        if (isHeader)
        {
            SetAppropriateTxtColor(HeaderTextColor);
        }
        else
        {
            SetAppropriateTxtColor(ItemTextColor);
        }
    }

    private void SetAppropriateTxtColor(Color color)
    {
        _rankTxt.color = color;
        _dateTxt.color = color;
        _distanceTxt.color = color;
        _pinDistanceTxt.color = color;
        _playerNameTxt.color = color;
    }

    /// <summary>
    /// Only the pin-distance caption can change: SetHeaderTexts(true, "POINTS") shows POINTS there,
    /// while the defaults keep PIN DISTANCE.
    /// </summary>
    private void SetHeaderTexts(bool overridePTDTxt = false, string overridePTDWith = "")
    {
        _rankTxt.text = RankHeaderTxt;
        _dateTxt.text = DateHeaderTxt;
        _distanceTxt.text = DistanceHeaderTxt;
        _playerNameTxt.text = PlayerNameHeaderTxt;
        _pinDistanceTxt.text = overridePTDTxt == false ? PinDistanceHeaderTxt : overridePTDWith;
    }

    /// <summary>
    /// The SetLabelsAvailability flags are ordered rank, date, distance, pin distance, player name.
    /// A header in single-player YARDS mode hides the distance cell and captions the pin cell
    /// DISTANCE, so the distance never appears in two columns.
    /// </summary>
    private void SetUpLabels(bool isSinglePlayerGameMode, bool isHeader)
    {
        // In single-player mode, if pointsType matches none of the three cases, visibility and
        // captions are left as they were.
        if (isSinglePlayerGameMode)
        {
            switch (CGameScoreCard.instance.pointsType)
            {
                case CGameScoreCard.POINTS_TYPE.POINTS:
                    SetLabelsAvailability(true, true, true, true, false);
                    if (isHeader)
                        SetHeaderTexts(true,PointsHeaderTxt);
                    break;
                case CGameScoreCard.POINTS_TYPE.INCHES:
                    SetLabelsAvailability(true, true, true, true, false);
                    if (isHeader)
                        SetHeaderTexts();
                    break;
                case CGameScoreCard.POINTS_TYPE.YARDS:
                    SetLabelsAvailability(true, true, false, true, false);
                    if (isHeader)
                        SetHeaderTexts(true, DistanceHeaderTxt);
                    break;
            }
        }
        else
        {
            // Multiplayer rows show only rank, the pin-distance cell and player name; visibility
            // is set even when pointsType matches no case.
            SetLabelsAvailability(true, false, false, true, true);
            if (isHeader)
            {
                switch (CGameScoreCard.instance.pointsType)
                {
                    case CGameScoreCard.POINTS_TYPE.POINTS:
                        SetHeaderTexts(true, ScoreHeaderTxt);
                        break;
                    case CGameScoreCard.POINTS_TYPE.INCHES:
                        SetHeaderTexts();
                        break;
                    case CGameScoreCard.POINTS_TYPE.YARDS:
                        SetHeaderTexts(true, DistanceHeaderTxt);
                        break;
                }
            }
        }
    }

    private void SetLabelsAvailability(bool rankActive, bool dateActive, bool distanceActive, bool pinDistanceActive, bool playerNameActive)
    {
        _rankTxt.gameObject.SetActive(rankActive);
        _dateTxt.gameObject.SetActive(dateActive);
        _distanceTxt.gameObject.SetActive(distanceActive);
        _pinDistanceTxt.gameObject.SetActive(pinDistanceActive);
        _playerNameTxt.gameObject.SetActive(playerNameActive);
    }

    /// <summary>
    /// The rank text is left untouched, so a cleared row still shows its old rank until SetRank is
    /// called.
    /// </summary>
    public void Reset()
    {
        _dateTxt.text = string.Empty;
        _distanceTxt.text = string.Empty;
        _pinDistanceTxt.text = string.Empty;
        _playerNameTxt.text = string.Empty;
    }

    public void SetRank(int rank)
    {
        _rankTxt.text = rank + "";
    }

    public void SetDate(string date)
    {
        _dateTxt.text = date;
    }

    public void SetDistance(string distance)
    {
        _distanceTxt.text = distance;
    }

    public void SetPinDistance(string pinDistance)
    {
        _pinDistanceTxt.text = pinDistance;
    }

    /// <summary>
    /// Points share the pin-distance cell, matching the POINTS or SCORE caption that SetUpLabels
    /// gives that column.
    /// </summary>
    public void SetPoints(string points)
    {
        SetPinDistance(points);
    }

    public void SetPlayerName(string playerName)
    {
        _playerNameTxt.text = playerName;
    }

    public void HighlightAsBest(bool highlight)
    {
        _bestScoreHighlightGo.SetActive(highlight);
    }

    public RankItemView CloneItself(bool reset)
    {
        // The copy keeps this row's texts, colours and cell visibility; activating it lets an
        // inactive template serve as the source.
        GameObject go = Instantiate(gameObject, transform.parent);
        go.SetActive(true);
        RankItemView itemView = go.GetComponent<RankItemView>();
        if (reset)
            itemView.Reset();
        return itemView;
    }
}
