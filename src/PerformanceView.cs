/*
 * Fills a list of performance rows. UpdatePerformance may set the label, destroys the previous
 * rows, then clones the prefab under the prefab's own parent once per data entry. Each clone is
 * filled through IPerformaceItem and then activated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PerformanceView : MonoBehaviour
{
    [SerializeField]
    Text _performancePracticeNameLabel;
    [SerializeField]
    GameObject _itemViewPrefab;

    /// <summary>
    /// Holds only the clones, so clearing it never destroys the prefab template.
    /// </summary>
    readonly List<IPerformaceItem> _performanceItems = new List<IPerformaceItem>();

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    public void UpdatePerformance(List<PerformanceData> greenPerfomanceData, string activityDate = null)
    {
        // A null date leaves the label's previous text in place.
        if (_performancePracticeNameLabel != null && activityDate != null)
        {
            _performancePracticeNameLabel.text = activityDate;
        }

        RemoveOldPerformanceItems();

        foreach (var performanceData in greenPerfomanceData)
        {
            var item = Instantiate(_itemViewPrefab, _itemViewPrefab.transform.parent);
            // The prefab must carry a component implementing IPerformaceItem, or FillData fails on
            // null.
            var performanceItem = item.GetComponent<IPerformaceItem>();
            performanceItem.FillData(performanceData);
            // Activated explicitly, so an inactive template still yields visible rows.
            item.SetActive(true);

            _performanceItems.Add(performanceItem);
        }
    }

    public void RemoveOldPerformanceItems()
    {
        if (_performanceItems != null && _performanceItems.Count > 0)
        {
            // Walks from the end so that RemoveAt never shifts the indices still to be visited.
            for (int i = _performanceItems.Count - 1; i >= 0; i--)
            {
                var item = _performanceItems[i];
                // Unity's Destroy takes effect at the end of the frame, so old rows exist
                // alongside the new ones until then.
                Destroy(item.GameObject);
                _performanceItems.RemoveAt(i);
            }

            _performanceItems.Clear();
        }
    }
}
