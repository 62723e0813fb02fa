/*
 * Drives the fixed left column of a club group: the header, one shot-number cell per shot and the
 * average cell. The header is kept first and the average cell last. Shot cells are kept in
 * creation order, and ShowItem and DeleteItem address them by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShotHistoryLeftScroll : MonoBehaviour
{
    [SerializeField] private ShotHistoryHeaderView _headerView;
    [SerializeField] private GameObject _shotNumberPrefab;
    [SerializeField] private GameObject _avgItem;

    private readonly List<ShotHistoryShotNumber> _items = new List<ShotHistoryShotNumber>();

    /// <summary>
    /// These pass straight through to the header view, so setting them replaces the header's
    /// action.
    /// </summary>
    public Action<bool> OnCollapseClickEvent
    {
        get => _headerView.OnCollapseButtonClickEvent;
        set => _headerView.OnCollapseButtonClickEvent = value;
    }

    public Action<bool> OnSelectAllClickEvent
    {
        get => _headerView.OnSelectAllButtonClickEvent;
        set => _headerView.OnSelectAllButtonClickEvent = value;
    }

    public bool IsShotsCollapsed => _headerView.IsShotsCollapsed;

    public void UpdateHeader(SessionDataSort data)
    {
        // Shows "--" when dispersion is unavailable. Otherwise it shows carry / total to one
        // decimal place, followed by the short distance unit, for example "DISPERSION: 12.3 /
        // 15.8".
        string dispersionString = !data.HistoryDispersionData.FullDispersionData.IsDispersionAvailable ? "--" :
            $"DISPERSION: {UnitsConverter.Instance.GetDistance(data.HistoryDispersionData.FullDispersionData.ShotCarryDispersion):F1} " +
            $"/ {UnitsConverter.Instance.GetDistance(data.HistoryDispersionData.FullDispersionData.ShotTotalDispersion):F1} " +
            $"{UnitsConverter.CurrentDistanceUnitsShort}";

        _headerView.UpdateItem(data.clubLabel, dispersionString, data.swatchColor, data.swingType);

        // Moves the header above cells created before it.
        _headerView.transform.SetAsFirstSibling();
    }

    public void CreateShotNumberItem(int number, string hand)
    {
        GameObject itemObj = Instantiate(_shotNumberPrefab, _shotNumberPrefab.transform.parent);
        ShotHistoryShotNumber item = itemObj.GetComponent<ShotHistoryShotNumber>();
        // The clone is activated explicitly, since the prefab it was made from may be inactive.
        item.gameObject.SetActive(true);
        item.ShotNumber.text = number.ToString();
        item.Hand.text = hand;
        _items.Add(item);
    }

    public void UpdateAvgItem()
    {
        _avgItem.transform.SetAsLastSibling();
    }

    public void ShowItem(int idx, bool show)
    {
        _items[idx].gameObject.SetActive(show);
    }

    public void DeleteItem(int idx)
    {
        ShotHistoryShotNumber item = _items[idx];
        Destroy(item.gameObject);
        // Removing a cell shifts every later index down by one, so the caller's indices must
        // follow.
        _items.RemoveAt(idx);
    }
}
