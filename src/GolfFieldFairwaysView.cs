/*
 * Switches a golf field between its normal and fairways objects and shapes the dog target's mesh
 * material for two layouts. SetDogTargetParams draws a dog-leg from width, bend distance and
 * angle, and SetWedgeMatrixParams draws a straight wedge matrix. Awake stores the material's
 * original texture and vertical limit. The wedge matrix overwrites both, and SetDogTargetParams
 * writes them back, so the two layouts can be switched in either order. ShowRoughGameField swaps
 * the field objects like ShowFairways but leaves the dog target's active state alone.
 */
using UnityEngine;

public class GolfFieldFairwaysView : MonoBehaviour
{
    [SerializeField]
    GameObject _golfFieldNormal;
    [SerializeField]
    GameObject _golfFieldFairways;
    [SerializeField]
    GameObject _dogTarget;
    [SerializeField]
    GameObject _dogTargetColumn;
    [SerializeField]
    Texture2D _wedgeMatrixTexture;
    Material _dogTargetMat;
    Texture _dogTargetTexture;
    float _dogTargetVerticalLimit;

    const float MaxDistance = 365.75998f;
    const float DefaultDistanceToLowerThreshold = 68.58f;

    const string Albedo = "_MainTex";
    const string DogTargetDistance = "_Distance";
    const string DogTargetWidth = "_Width";
    const string FirstBoneLength = "_FirsBoneLength";
    const string AngleDegrees = "_Angle";
    const string BorderTextureWidth = "_BorderTextureWidth";
    const string TargetVerticalLimit = "_TargetVerticalLimit";
    /// <summary>
    /// Local Z of the column for a bend distance of zero; the bend distance in meters is added to
    /// it.
    /// </summary>
    const float DogTargetColumnZeroPosZ = -178.7f;

    void Awake()
    {
        _dogTargetMat = _dogTarget.GetComponent<MeshRenderer>().material;
        // The dog-leg layout's own texture and vertical limit, which the wedge matrix replaces.
        _dogTargetTexture = _dogTargetMat.GetTexture(Albedo);
        _dogTargetVerticalLimit = _dogTargetMat.GetFloat(TargetVerticalLimit);
    }

    public void ShowFairways(bool show)
    {
        _golfFieldNormal.SetActive(!show);
        _golfFieldFairways.SetActive(show);
        _dogTarget.SetActive(show);
    }

    public void ShowRoughGameField(bool show)
    {
        _golfFieldNormal.SetActive(!show);
        _golfFieldFairways.SetActive(show);
    }

    public void ShowWedgeMatrix(bool show)
    {
        ShowFairways(true);
    }

    public void SetDogTargetParams(float widthMeters, float distanceToDogLegBendMeters, float angleDegrees)
    {
        // The border width is read in the shader's units and scaled back to meters by MaxDistance.
        var targetFirstBoneStartWidth = _dogTargetMat.GetFloat(BorderTextureWidth);
        var centerPointSizeMetersAddToFirstBoneLength = targetFirstBoneStartWidth * MaxDistance;

        // Restores the values Awake saved, in case SetWedgeMatrixParams replaced them.
        _dogTargetMat.SetTexture(Albedo, _dogTargetTexture);
        _dogTargetMat.SetFloat(TargetVerticalLimit, _dogTargetVerticalLimit);
        _dogTargetMat.SetFloat(DogTargetWidth, widthMeters / MaxDistance);
        _dogTargetMat.SetFloat(DogTargetDistance, (DefaultDistanceToLowerThreshold - widthMeters * 0.7f) / MaxDistance);
        _dogTargetMat.SetFloat(AngleDegrees, angleDegrees + 0.001f);
        // For a width of 30, a bend of 150 and a border of 0.01, this is (150 − 68.58 + 6 −
        // 3.6576) / 365.76 ≈ 0.229.
        _dogTargetMat.SetFloat(FirstBoneLength, (distanceToDogLegBendMeters - DefaultDistanceToLowerThreshold + widthMeters * 0.2f - centerPointSizeMetersAddToFirstBoneLength) / MaxDistance);

        // The column marks the bend, so it shows only when the angle is not near zero.
        _dogTargetColumn.SetActive(!angleDegrees.NearEquals(0f, 4));
        // Keeps X and Y and moves the column along Z even when it is hidden; for example, a bend
        // of 150 gives −178.7 + 150 = −28.7.
        _dogTargetColumn.transform.localPosition = new Vector3(_dogTargetColumn.transform.localPosition.x, _dogTargetColumn.transform.localPosition.y, DogTargetColumnZeroPosZ + distanceToDogLegBendMeters);
    }

    public void SetWedgeMatrixParams(float widthMeters, float lengthMeters)
    {
        // Replaces the target texture and vertical limit; SetDogTargetParams sets both back for
        // the dog-leg layout.
        _dogTargetMat.SetTexture(Albedo, _wedgeMatrixTexture);
        _dogTargetMat.SetFloat(DogTargetWidth, widthMeters / MaxDistance);
        // A zero distance and a near-zero angle give a straight target. FirstBoneLength keeps
        // whatever value it last had.
        _dogTargetMat.SetFloat(DogTargetDistance, 0f);
        _dogTargetMat.SetFloat(AngleDegrees, 0.001f);
        _dogTargetMat.SetFloat(TargetVerticalLimit, 0.45f);
    }
}
