/*
 * Places one club's dispersion ellipse as a sprite in world space on the game field. Create
 * instantiates the prefab, and Init stores the club index and record with a zero scale, so nothing
 * shows until DrawEllipse sizes, rotates and positions the sprite from the carry or total values.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class GameFieldEllipseView : MonoBehaviour
{
    private const float ScaleFactor = 0.1f;
    private const float HeightOffset = 0.02f;

    private ShotsDispersionData _shotsDispersionData;

    /// <summary>
    /// World-space origin that the ellipse center offsets are added to on x and z.
    /// </summary>
    private Vector3 PinInitPos = new Vector3(118.5399f, 0.01f, 0);
    private int _clubIndex = 0;

    public static GameFieldEllipseView Create(int clubIndex, ShotsDispersionData data)
    {
        GameObject ellipseObject = Instantiate(Resources.Load<GameObject>("Prefabs/GameFieldEllipse"));
        var view = ellipseObject.GetComponent<GameFieldEllipseView>();
        view.Init(clubIndex, data);

        return view;
    }

    private void Init(int clubIndex, ShotsDispersionData data)
    {
        _shotsDispersionData = data;
        _clubIndex = clubIndex;

        transform.localScale = Vector3.zero;
    }

    public void DrawEllipse(bool isTotal)
    {
        var t = transform;

        // With fewer than three shots the sprite collapses to zero scale instead of being drawn.
        if (_shotsDispersionData.ShotsCount < 3)
        {
            t.localScale = Vector3.zero;
            return;
        }

        // Semi-axes are doubled into full widths, then scaled by 0.1 and 0.9144: A = 10 gives 10 *
        // 2 * 0.1 * 0.9144 = 1.8288.
        t.localScale = new Vector3((!isTotal ? _shotsDispersionData.EllipseCarryAYards : _shotsDispersionData.EllipseTotalAYards) * 2f * ScaleFactor * 0.9144f,
           (!isTotal ? _shotsDispersionData.EllipseCarryBYards : _shotsDispersionData.EllipseTotalBYards) * 2f * ScaleFactor * 0.9144f, 1);
        // Only the y rotation is replaced; the current x and z angles are kept.
        t.localRotation = Quaternion.Euler(t.localRotation.eulerAngles.x, !isTotal ? _shotsDispersionData.EllipseCarryAngle : _shotsDispersionData.EllipseTotalAngle, t.localRotation.eulerAngles.z);
        t.position = new Vector3(PinInitPos.x + (!isTotal ? _shotsDispersionData.EllipseCarryCenterPoint.x : _shotsDispersionData.EllipseTotalCenterPoint.x) * 0.9144f, PinInitPos.y + HeightOffset,
            PinInitPos.z + (!isTotal ? _shotsDispersionData.EllipseCarryCenterPoint.y : _shotsDispersionData.EllipseTotalCenterPoint.y) * 0.9144f);

        GetComponent<SpriteRenderer>().color = Club.GetClubColorByIndex(_clubIndex);
        // A higher club index draws above a lower one, and index 0 sits at -500.
        GetComponent<SpriteRenderer>().sortingOrder = _clubIndex - 500;
    }
}
