/*
 * Panel view loaded from a Resources prefab and parented under the object tagged MainCanvas. It
 * forwards its two buttons' clicks to public UnityEvents and writes the club and shot counters
 * into its labels.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The bag-mapping panel that shows the current club and shot, with delete and replay buttons for the last shot.
/// </summary>
public class BagMappingPointInfoView : MonoBehaviour
{
    private const string PathToPrefab = "Prefabs/BagMapping/BagMappingPointInfo";

    public UnityEvent OnDeleteButtonClick = new UnityEvent();
    public UnityEvent OnReplayButtonClick = new UnityEvent();

    [SerializeField] private Text _clubLabel;
    [SerializeField] private Text _shotLabel;
    [SerializeField] private Button _deleteButton;
    [SerializeField] private Button _replayButton;

    /// <summary>Hidden until the game starts.</summary>
    public static BagMappingPointInfoView Create()
    {
        return Instantiate(Resources.Load<GameObject>(PathToPrefab), GameObject.FindGameObjectWithTag("MainCanvas").transform)
            .GetComponent<BagMappingPointInfoView>();
    }

    private void Awake()
    {
        // Each event's Invoke is bound at Awake, so listeners added to these events later are
        // still reached, as long as the event objects themselves are not replaced.
        _deleteButton.onClick.AddListener(OnDeleteButtonClick.Invoke);
        _replayButton.onClick.AddListener(OnReplayButtonClick.Invoke);
    }

    public void ShowButtons(bool show)
    {
        _deleteButton.gameObject.SetActive(show);
        _replayButton.gameObject.SetActive(show);
    }

    public void UpdateInfo(int pointNumber, int pointsCount, int currentShot, int maxShots, string clubName)
    {
        // Values are shown as given. Point 2 of 5 with the 7 Iron reads CLUB 2 OF 5: 7 Iron, and
        // shot 3 of 10 reads SHOT 3 OF 10.
        _clubLabel.text = $"CLUB {pointNumber} OF {pointsCount}: {clubName}";
        _shotLabel.text = $"SHOT {currentShot} OF {maxShots}";
    }
}
