/*
 * Keeps one dispersion record per club and draws each as a tinted ellipse on an overhead UI image.
 * AddData fills the list, and DrawDispersionEllipse either hides a club's ellipse or builds
 * EllipseData from the record and the current game settings. Reset empties both the list and the
 * image. Distances pass through UnitsConverter before being scaled to pixels, and a single setting
 * picks the carry or total variant of every value.
 */
using System.Collections.Generic;
using UnityEngine;

public class DispersionCirclesOverheadView : MonoBehaviour
{
    [SerializeField] private EllipseImage _ellipse;

    private readonly List<ShotsDispersionData> _dispersionCirclesDataList = new List<ShotsDispersionData>();

    private const int MaxDistance = 350;

    /// <summary>
    /// Pixels per converted distance unit: the image height divided by 350, so a height of 700
    /// gives 2.
    /// </summary>
    private float _yardsToPixelsKoef => _ellipse.Height / MaxDistance;
    private GameSettings _settings => CGameManager.instance.UiHolder.GameSettings;


    public void Show(bool show)
    {
        _ellipse.gameObject.SetActive(show);
    }

    public void AddData(ShotsDispersionData data)
    {
        if (!_dispersionCirclesDataList.Contains(data))
        {
            _dispersionCirclesDataList.Add(data);
        }
    }

    public void DrawDispersionEllipse(int clubIndex)
    {
        // The list position is the club index. A club whose data was never added is ignored, and
        // AddData rejects a repeated entry.
        if (clubIndex + 1 > _dispersionCirclesDataList.Count)
            return;

        if (_dispersionCirclesDataList[clubIndex].IsDispersionAvailable == false)
        {
            _ellipse.HideEllipseWithIndex(clubIndex);
            return;
        }

        _ellipse.DrawEllipseWithIndex(clubIndex, GetEllipseData(clubIndex));
        // Only the drawing path applies the enabled setting; the hide path above leaves the
        // image's visibility as it was.
        Show(_settings.DispersionCirclesEnabled);
    }

    public void Reset()
    {
        _dispersionCirclesDataList.Clear();
        _ellipse.Clear();
    }

    private EllipseData GetEllipseData(int index)
    {
        ShotsDispersionData data = _dispersionCirclesDataList[index];
        bool isTotal = _settings.IsDispersionDistanceTotal;

        Vector2 center = !isTotal ? data.EllipseCarryCenterPoint : data.EllipseTotalCenterPoint;
        center = new Vector2(UnitsConverter.Instance.GetDistance(center.x), UnitsConverter.Instance.GetDistance(center.y));

        // Shifts the center down by half the image height, so a converted distance of zero lands
        // half a height below the image's origin; with height 700, a converted center of (0, 175)
        // becomes (0, 350) - (0, 350) = (0, 0).
        center = center * _yardsToPixelsKoef - new Vector2(0, _ellipse.Height * 0.5f);

        float distanceA = (!isTotal ? UnitsConverter.Instance.GetDistance(data.EllipseCarryAYards) : UnitsConverter.Instance.GetDistance(data.EllipseTotalAYards)) * _yardsToPixelsKoef;
        float distanceB = (!isTotal ? UnitsConverter.Instance.GetDistance(data.EllipseCarryBYards) : UnitsConverter.Instance.GetDistance(data.EllipseTotalBYards)) * _yardsToPixelsKoef;
        // Reverses the rotation sense for the UI ellipse: a stored angle of 30 becomes 330.
        float angle = 360 - (!isTotal ? data.EllipseCarryAngle : data.EllipseTotalAngle);

        Color clubColor = Club.GetClubColorByIndex(index);

        EllipseData ellipseData = new EllipseData(distanceA, distanceB, angle, center);
        // Keeps the club's color but sets alpha to 0.2, so overlapping ellipses stay see-through.
        ellipseData.SetEliipseColor(new Color(clubColor.r, clubColor.g, clubColor.b, 0.2f));

        return ellipseData;
    }
}
