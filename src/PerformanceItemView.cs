/*
 * Fills one table row's Text components from a PerformanceData record. FillData is the only entry
 * point and overwrites every cell on each call, so a row can be reused for another record.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the practice-area performance table: game type, target, club, distance, shots, hits, misses, accuracy.
/// </summary>
public class PerformanceItemView : MonoBehaviour, IPerformaceItem
{
    /// <summary>
    /// This array is indexed by FieldType.ToIndex(), so that index must run from 0 to 8 in the
    /// order Easy1 to Hard9. Any index outside that range throws IndexOutOfRangeException.
    /// </summary>
    private static readonly string[] FieldNames =
    {
        PracticeAreaController.Easy1FieldName, PracticeAreaController.Easy2FieldName, PracticeAreaController.Easy3FieldName,
        PracticeAreaController.Med4FieldName, PracticeAreaController.Med5FieldName, PracticeAreaController.Med6FieldName,
        PracticeAreaController.Hard7FieldName, PracticeAreaController.Hard8FieldName, PracticeAreaController.Hard9FieldName
    };

    [SerializeField] private Text _gameType;
    [SerializeField] private Text _field;
    [SerializeField] private Text _club;
    [SerializeField] private Text _distance;
    [SerializeField] private Text _shots;
    [SerializeField] private Text _hits;
    [SerializeField] private Text _misses;
    [SerializeField] private Text _accuracy;

    public GameObject GameObject => gameObject;

    /// <summary>The distance is in yards; it shows in the user's units.</summary>
    public void FillData(PerformanceData data)
    {
        // Any game type other than Fairways shows the practice-greens mode name.
        _gameType.text = data.GameType == PracticeAreaGameType.Fairways ? FairwaysController.GameModeName : PracticeGreensController.GameModeName;
        _field.text = FieldNames[data.FieldType.ToIndex()];
        _club.text = data.ClubName;
        _distance.text = Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(data.Distance)) + " " + UnitsConverter.CurrentDistanceUnitsShort;
        _shots.text = data.Shots.ToString();
        _hits.text = data.Hits.ToString();
        _misses.text = data.Misses.ToString();
        // Accuracy is stored as a fraction and shown as a rounded percentage, so 0.756 becomes
        // 75.6, rounds to 76 and shows as 76%.
        _accuracy.text = Mathf.RoundToInt(data.Accuracy * 100f) + "%";
    }
}
