/*
 * Draws ellipses by setting shader properties on a growing pool of Image copies cloned from a
 * prefab, each with its own material instance. DrawEllipse and DrawEllipses first disable every
 * pooled image and then fill slots from index 0 upward, while the index-based methods update or
 * hide a single slot and leave the others alone. Clear only disables images, so the pool never
 * shrinks. Two static helpers compute ellipse geometry: the b axis through a given point, and a
 * direction's angle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EllipseImage : MonoBehaviour
{
    [SerializeField]
    private GameObject _ellipseImagePrefab;

    private RectTransform _rTrans
    {
        get { return transform as RectTransform; }
    }
    private readonly List<Image> _activeEllipseImages = new List<Image>();

    public float Width { get { return _rTrans.rect.width; } }
    public float Height { get { return _rTrans.rect.height; } }

    public void DrawEllipse(EllipseData ellipseData)
    {
        Clear();
        DrawEllipseInternal(ellipseData);
    }

    public void DrawEllipses(IEnumerable<EllipseData> ellipseDatas)
    {
        Clear();

        int id = 0;
        foreach (var data in ellipseDatas)
        {
            DrawEllipseInternal(data, id);
            id++;
        }
    }

    public void DrawEllipseWithIndex(int idx, EllipseData ellipseData)
    {
        DrawEllipseInternal(ellipseData, idx);
    }

    public void HideEllipseWithIndex(int idx)
    {
        var image = (idx < 0 || _activeEllipseImages.Count <= idx) ? null : _activeEllipseImages[idx];
        if (image != null) image.enabled = false;
    }

    private void DrawEllipseInternal(EllipseData data, int idx = -1)
    {
        // A negative index maps to slot 0, and an index past the pool grows the pool up to that
        // slot. Example: with one pooled image and idx 3, slots 1 to 3 are created and slot 3 is
        // used.
        var image = (idx < 0 || _activeEllipseImages.Count <= idx) ? GetFreeEllipseImage(idx < 0 ? 0 : idx) : _activeEllipseImages[idx];
        image.enabled = true;
        var mat = image.material;

        // Both axes are divided by the rect width, so they are fractions of the width. Example:
        // width 400 and EllipseA 100 give 0.25.
        float ellipseA = data.EllipseA / _rTrans.rect.width;
        float ellipseB = data.EllipseB / _rTrans.rect.width;
        // CenterPoint is measured from the rect's middle; adding half the size and dividing maps
        // it to 0..1. Example: size 400×200 and center (100, -50) give (0.75, 0.25).
        Vector2 ellipseCenter = new Vector2((_rTrans.rect.width * .5f + data.CenterPoint.x) / _rTrans.rect.width,
            (_rTrans.rect.height * .5f + data.CenterPoint.y) / _rTrans.rect.height);


        mat.SetVector("_TexSize", new Vector4(_rTrans.rect.width, _rTrans.rect.height));
        mat.SetFloat("_EllipseA", ellipseA);
        mat.SetFloat("_EllipseB", ellipseB);
        mat.SetFloat("_EllipseAngle", data.RotateAngle);
        mat.SetVector("_EllipseCenter", new Vector4(ellipseCenter.x, ellipseCenter.y));
        mat.SetColor("_EllipseColor", data.EllipseColor);
    }

    public void Clear()
    {
        foreach(var img in _activeEllipseImages)
        {
            img.enabled = false;
        }
    }

    private Image GetFreeEllipseImage(int idx)
    {
        while(_activeEllipseImages.Count <= idx)
        {
            CreateNewEllipse();
        }

        var ellipseImg = _activeEllipseImages[idx];
        ellipseImg.enabled = true;

        return ellipseImg;
    }

    private void CreateNewEllipse()
    {
        // The material is cloned so per-ellipse properties don't change the prefab's shared
        // material.
        var imgObj = Instantiate(_ellipseImagePrefab, _ellipseImagePrefab.transform.parent);
        var img = imgObj.GetComponent<Image>();
        var mat = Instantiate(img.material);
        img.material = mat;

        _activeEllipseImages.Add(img);
        img.enabled = true;
    }

    /// <summary>
    /// Calculate b value of the ellipse
    /// </summary>
    /// <param name="x">Input x position.</param>
    /// <param name="y">Input y position.</param>
    /// <param name="h">Center position x value.</param>
    /// <param name="k">Center position y value.</param>
    /// <param name="angle">Rotate angle.</param>
    /// <param name="ellipseA">A value of the ellipse.</param>
    /// <returns>Result of the b value.</returns>
    public static float CalcEllipseB(float x, float y, float h, float k, float angle, float ellipseA)
    {
        // The point is rotated into the ellipse frame as u and v, and u²/a² + v²/b² = 1 is solved
        // for b. Example: angle 0, center (0,0), point (0,3), a 5 give b 3. If |u| ≥ a, the
        // denominator is zero or negative.
        float radians = Mathf.PI / 180 * angle;

        float numerator = Mathf.Pow((y - k) * Mathf.Cos(radians) - (x - h) * Mathf.Sin(radians), 2);

        float denominator = 1 - Mathf.Pow(((x - h) * Mathf.Cos(radians) + (y - k) * Mathf.Sin(radians)) / ellipseA, 2);

        return Mathf.Sqrt(numerator / denominator);
    }

    /// <summary>
    /// Calculate angle of the direction vector.
    /// </summary>
    /// <param name="direction">Input direction vector.</param>
    /// <returns>Result rotate angle.</returns>
    public static float CalculateAngle(Vector2 direction)
    {
        // The result is folded into 0..180, so a direction and its opposite give the same value:
        // (1,1) and (-1,-1) give 45, and (1,-1) and (-1,1) give 135. Directions with a zero
        // component fall to the last branch, so (1,0) gives 0 and (0,1) gives 90.
        if (direction.x > 0 && direction.y > 0) return Vector2.Angle(Vector2.right, direction.normalized);

        else if (direction.x < 0 && direction.y < 0) return Vector2.Angle(Vector2.left, direction.normalized);

        else if (direction.x > 0 && direction.y < 0) return 180 - Vector2.Angle(Vector2.right, direction.normalized);

        else return 180 - Vector2.Angle(Vector2.left, direction.normalized);
    }
}
