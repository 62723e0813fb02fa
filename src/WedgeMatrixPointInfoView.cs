using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The wedge-matrix panel: the bag-mapping panel with the swing in play.
/// </summary>
public class WedgeMatrixPointInfoView : BagMappingPointInfoView
{
    private const string PathToPrefab = "Prefabs/WedgeMatrix/WedgeMatrixPointInfo";

    [SerializeField] private Text _swingLabel;

    /// <summary>Hidden until the game starts.</summary>
    public static new WedgeMatrixPointInfoView Create()
    {
        return Instantiate(Resources.Load<GameObject>(PathToPrefab), GameObject.FindGameObjectWithTag("MainCanvas").transform)
            .GetComponent<WedgeMatrixPointInfoView>();
    }

    public void UpdateInfo(int pointNumber, int pointsCount, SwingTypes swingType, int currentShot, int maxShots, string clubName)
    {
        UpdateInfo(pointNumber, pointsCount, currentShot, maxShots, clubName);
        _swingLabel.text = swingType.GetSwingTypeString() + (swingType == SwingTypes.OneQuarter ? "" : " SWING");
    }
}
