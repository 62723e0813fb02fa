using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skills assessment results of a past session: one line per target, club and distance with its hits and
/// accuracy, each a copy of the row template beside it.
/// </summary>
public class SkillAssessmentPerformanceView : MonoBehaviour
{
    [SerializeField] private Text _rowTemplate;

    private readonly List<GameObject> _rows = new List<GameObject>();

    public void Init(List<PerformanceData> performance)
    {
        _rows.ForEach(Destroy);
        _rows.Clear();
        foreach (var data in performance)
        {
            var row = Instantiate(_rowTemplate, _rowTemplate.transform.parent);
            row.text = $"{data.FieldType}  {data.ClubName}  {Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(data.Distance))} {UnitsConverter.CurrentDistanceUnitsShort}  " +
                       $"HITS {data.Hits}/{data.Shots}  {Mathf.RoundToInt(data.Accuracy * 100)}%";
            row.gameObject.SetActive(true);
            _rows.Add(row.gameObject);
        }
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }
}
