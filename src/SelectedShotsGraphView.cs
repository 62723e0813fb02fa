/*
 * Groups selected shot rows by club name plus swing length. Each group gets its own
 * SelectedShotsView, cloned from a template beside it, and its graph-selection events are
 * forwarded to OnGraphShotSelectedAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectedShotsGraphView : MonoBehaviour
{
    [SerializeField] private GameObject _selectedShotsView;
    private readonly Dictionary<string, SelectedShotsView> _viewsDic = new Dictionary<string, SelectedShotsView>();
    public Action<bool, ShotHistoryRowView> OnGraphShotSelectedAction;
    public void OnShotSelected(bool isSelected, ShotHistoryRowView rowView)
    {
        var clubViewKey = GetClubViewKey(rowView.FlightData);
        if (!_viewsDic.ContainsKey(clubViewKey))
        {
            var go = Instantiate(_selectedShotsView, _selectedShotsView.transform.parent);
            var selectedShotsView = go.GetComponent<SelectedShotsView>();
            // The lambda reads OnGraphShotSelectedAction when it fires, so a handler assigned
            // later still receives events.
            selectedShotsView.Init((selected, view) =>
            {
                OnGraphShotSelectedAction?.Invoke(selected, view);
            });
            _viewsDic.Add(clubViewKey, selectedShotsView);
            go.SetActive(true);
        }
        // Group views stay even after their last shot is deselected; only ClearView destroys them.
        _viewsDic[clubViewKey].AddShotSelection(isSelected, rowView);
    }

    public void ClearView()
    {
        foreach (var view in _viewsDic)
        {
            Destroy(view.Value.gameObject);   
        }   
        _viewsDic.Clear();
    }

    private string GetClubViewKey(TFlightData data)
    {
        return data.clubName + data.swingLength;
    }
}
