/*
 * Drives the material of a UI Image that draws a dog-leg target. Awake caches the image's
 * material, and SetDogTargetParams turns width, bend distance and angle into shader properties,
 * most of them divided by FieldSize. It also picks the vertical limit from UnitsConverter's metric
 * flag, and hides the center points for a straight target. Show toggles only the image's
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class FairwaysOfflineView : MonoBehaviour
{
    [SerializeField]
    Image _dogTargetImage;
    /// <summary>
    /// Set in Awake, so SetDogTargetParams must not run before Awake.
    /// </summary>
    Material _dogTargetMat;

    /// <summary>
    /// Divides meter values into the shader's range; for example, a width of 30 becomes 30 / 365.76
    /// ≈ 0.082.
    /// </summary>
    const float FieldSize = 365.75998f;
    const float DefaultDistanceToLowerThreshold = 68.58f;
    const float MetricVerticalLimit = 0.1f;
    const float YardsVerticalLimit = 0.015750958f;

    const string DogTargetDistance = "_Distance";
    const string DogTargetWidth = "_Width";
    const string FirstBoneLength = "_FirsBoneLength";
    const string AngleDegrees = "_Angle";
    const string BorderTextureWidth = "_BorderTextureWidth";
    const string TargetVerticalLimit = "_TargetVerticalLimit";
    const string CenterPointSize1 = "_CenterPointSize1";
    const string CenterPointSize2 = "_CenterPointSize2";

    void Awake()
    {
        _dogTargetMat = _dogTargetImage.material;
    }

    public void Show(bool show) => _dogTargetImage.gameObject.SetActive(show);
    public void SetDogTargetParams(float width, float distanceToDogLegBend, float angleDegrees)
    {
        // The border width is stored in the shader's units, so multiplying by FieldSize gives
        // meters that are taken off the first bone length.
        var targetFirstBoneStartWidth = _dogTargetMat.GetFloat(BorderTextureWidth);
        var centerPointSizeMetersAddToFirstBoneLength = targetFirstBoneStartWidth * FieldSize;

        _dogTargetMat.SetFloat(DogTargetWidth, width / FieldSize);
        // For a width of 30, this is (68.58 − 21) / 365.76 ≈ 0.130; from a width of about 98
        // upward the value is negative.
        _dogTargetMat.SetFloat(DogTargetDistance, (DefaultDistanceToLowerThreshold - width * 0.7f) / FieldSize);
        // The offset means a straight target still sends 0.001 rather than exactly 0.
        _dogTargetMat.SetFloat(AngleDegrees, angleDegrees + 0.001f);
        _dogTargetMat.SetFloat(FirstBoneLength, (distanceToDogLegBend - DefaultDistanceToLowerThreshold + width * 0.2f - centerPointSizeMetersAddToFirstBoneLength) / FieldSize);
       _dogTargetMat.SetFloat(TargetVerticalLimit, UnitsConverter.Instance.IsMetricsEnabled ? MetricVerticalLimit : YardsVerticalLimit);

        // A near-zero angle means there is no bend, so both center point sizes are zeroed.
        if (angleDegrees.NearEquals(0f, 4))
        {
            _dogTargetMat.SetFloat(CenterPointSize1, 0);
            _dogTargetMat.SetFloat(CenterPointSize2, 0);
        }
        else
        {
            _dogTargetMat.SetFloat(CenterPointSize1, 0.025f);
            _dogTargetMat.SetFloat(CenterPointSize2, 0.01f);
        }
    }
}
