/*
 * Shows one club group's selected shots as a club header plus one button per selected row, keyed
 * by row. The first added shot fills the header from that row's flight data and shows the group.
 * Removing a shot destroys its button and hides the group, then shows it again if shots remain.
 * Every activation runs UpdateView, which turns the parent's VerticalLayoutGroup off for 0.1
 * seconds and back on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectedShotsView : MonoBehaviour
{
    [SerializeField] private ShotHistoryClubGraphView _clubView;
    [SerializeField] private GameObject _shotViewPrefab;
    private Action<bool, ShotHistoryRowView> _graphShotSelectedAction;
    
    private readonly Color32 AvgShotColor = new Color32(0, 185, 247, 255);
    private readonly Color32 ShotColor = new Color32(138, 196, 0, 255);
    
    private readonly Dictionary<ShotHistoryRowView, GameObject> _selectedShots =
        new Dictionary<ShotHistoryRowView, GameObject>();
    
    private void OnEnable()
    {
        StartCoroutine(UpdateView());
    }

    /// <summary>
    /// Requires the parent to have a VerticalLayoutGroup; turning it back on after the delay makes
    /// the layout run again with the new content.
    /// </summary>
    private IEnumerator UpdateView()
    {
        transform.parent.GetComponent<VerticalLayoutGroup>().enabled = false;
        yield return new WaitForSeconds(.1f);
        transform.parent.GetComponent<VerticalLayoutGroup>().enabled = true;
    }

    public void Init(Action<bool, ShotHistoryRowView> graphShotSelectedAction)
    {
        _graphShotSelectedAction = graphShotSelectedAction;
    }

    public void AddShotSelection(bool isSelected, ShotHistoryRowView rowView)
    {
        if (isSelected)
        {
            AddShotView(rowView);
        }
        else
        {
            RemoveShotView(rowView);
        }
    }

    private void AddShotView(ShotHistoryRowView rowView)
    {
        // A row that is already shown is ignored, so repeated selections add no duplicate button.
        if (_selectedShots.ContainsKey(rowView)) return;
        
        if (_selectedShots.Count == 0)
        {
            _clubView.UpdateView(rowView.FlightData);
            gameObject.SetActive(true);
        }
        var go = Instantiate(_shotViewPrefab, _clubView.transform.parent);
        var shotGraphButton = go.GetComponent<ShotHistoryShotGraphButton>();
        shotGraphButton.SelectionColor = rowView.IsAvg ? AvgShotColor : ShotColor;
        shotGraphButton.Init(rowView, _graphShotSelectedAction);
        go.SetActive(true);
        // The average row goes last. Other rows use their shot number as sibling index, so
        // ShotNumber must parse as an int, and a selected average row is put back last.
        if (rowView.IsAvg)
            shotGraphButton.transform.SetAsLastSibling();
        else
        {
            var index = int.Parse(rowView.ShotNumber);
            shotGraphButton.transform.SetSiblingIndex(index);
            foreach (var selected in _selectedShots)
                if (selected.Key.IsAvg) selected.Value.transform.SetAsLastSibling();
        } 

        _selectedShots.Add(rowView, go);
    }

    private void RemoveShotView(ShotHistoryRowView rowView)
    {
        if (_selectedShots.ContainsKey(rowView))
        {
            Destroy(_selectedShots[rowView]);
            _selectedShots.Remove(rowView);
            // The off-and-on toggle reruns OnEnable and its layout refresh; with no shots left,
            // the group stays hidden.
            gameObject.SetActive(false);
            if (_selectedShots.Count > 0)
                gameObject.SetActive(true);
        }
    }
}
