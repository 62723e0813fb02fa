/*
 * Builds one club's block in the shot history table. It clones the left and right scroll
 * templates, adds a cloned row per shot and places the average row last. It wires the header's
 * select-all and collapse events and the delete buttons so that rows and both scroll columns stay
 * in step by index. InitItem is expected to run once after instantiation; each of its later steps
 * uses the scroll clones created by its first step.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShotHistoryClubView : MonoBehaviour {

    [SerializeField] private ShotHistoryRowView _avgRowView;
    [SerializeField] private GameObject _shotHistoryRowPrefab;

    [SerializeField] private GameObject _shotHistoryLeftRowItem;
    [SerializeField] private GameObject _shotHistoryRightRowItem;
    [SerializeField] private ShotHistoryItemLayoutGroup _layoutGroup;

    /// <summary>
    /// Clones made in CreateLeftAndRightItems. They sit under the templates' parents rather than
    /// under this object, so OnDestroy destroys them explicitly.
    /// </summary>
    private ShotHistoryLeftScroll _leftScrollItem;
    private ShotHistoryRightScroll _rightScrollItem;

    private IShotHistoryTableView _parentView;
    /// <summary>
    /// Shot rows in display order; index n matches item n in both scroll columns.
    /// </summary>
    readonly private List<ShotHistoryRowView> _shotRows = new List<ShotHistoryRowView>();

    //---------------------------------------------------------------------------
    // Unity Lifecycle
    //---------------------------------------------------------------------------

    private void OnDestroy()
    {
        Destroy(_leftScrollItem.gameObject);
        Destroy(_rightScrollItem.gameObject);
    }

    //---------------------------------------------------------------------------
    // Public API
    //---------------------------------------------------------------------------

    public void InitItem(IShotHistoryTableView parentView, SessionDataSort data)
    {
        _parentView = parentView;

        CreateLeftAndRightItems();
        UpdateHeader(data);
        BuildShotRows(data);
        UpdateAvgShotRow(data);

        _layoutGroup.UpdateGroup();
    }

    //---------------------------------------------------------------------------
    // Private logic
    //---------------------------------------------------------------------------

    private void CreateLeftAndRightItems()
    {
        // Each template is cloned next to itself and then activated.
        var inst = Instantiate(_shotHistoryLeftRowItem, _shotHistoryLeftRowItem.transform.parent);
        _leftScrollItem = inst.GetComponent<ShotHistoryLeftScroll>();
        inst.SetActive(true);

        inst = Instantiate(_shotHistoryRightRowItem, _shotHistoryRightRowItem.transform.parent);
        _rightScrollItem = inst.GetComponent<ShotHistoryRightScroll>();
        inst.SetActive(true);
    }

    private void UpdateHeader(SessionDataSort data)
    {
        _leftScrollItem.UpdateHeader(data);
        _leftScrollItem.OnCollapseClickEvent = OnCollapseButtonClick;
        _leftScrollItem.OnSelectAllClickEvent = OnSelectAllButtonClick;
    }

    private void OnSelectAllButtonClick(bool selectedAll)
    {
        // When collapsed, only the average row is visible, so select-all applies to it alone.
        // Otherwise it applies to each shot row, changing only rows whose state differs.
        if (_leftScrollItem.IsShotsCollapsed)
        {
            if (selectedAll && !_avgRowView.IsSelected)    _avgRowView.SelectRow();
            if (!selectedAll && _avgRowView.IsSelected)    _avgRowView.DeselectRow();
        }
        else
        {
            foreach (var shotRow in _shotRows)
            {
                if (selectedAll && !shotRow.IsSelected)    shotRow.SelectRow();
                if (!selectedAll && shotRow.IsSelected)    shotRow.DeselectRow();
            }
        }
    }

    private void OnCollapseButtonClick(bool collapsed)
    {
        // Expanding drops the average row's selection, and collapsing deselects every shot row, so
        // no selection stays on a hidden row.
        if (!collapsed && _avgRowView.IsSelected)
        {
            _avgRowView.DeselectRow();
        }

        for (var n = 0; n < _shotRows.Count; n++)
        {
            if (collapsed) _shotRows[n].DeselectRow();

            _shotRows[n].Show(!collapsed);
            _leftScrollItem.ShowItem(n, !collapsed);
            _rightScrollItem.ShowItem(n, !collapsed);
        }
    }

    private void BuildShotRows(SessionDataSort data)
    {
        for (var n = 0; n < data.dataListTFlightData.Count; n++)
        {
            var shotData = data.dataListTFlightData[n];

            var inst = Instantiate(_shotHistoryRowPrefab, _shotHistoryRowPrefab.transform.parent);
            var shotHistoryRowView = inst.GetComponent<ShotHistoryRowView>();

            // Shot numbers passed to the rows, scroll cells and delete buttons are 1-based.
            shotHistoryRowView.InitItem(_parentView, shotData, n + 1);
            inst.SetActive(true);

            _shotRows.Add(shotHistoryRowView);
            _layoutGroup.AddItem(inst.GetComponent<LayoutElementsGroup>());

            _leftScrollItem.CreateShotNumberItem(n + 1, shotData.isLefty ? "L" : "R");
            _rightScrollItem.CreateDeleteButton(n + 1);
            _rightScrollItem.OnDeleteShotAction = OnDeleteShotClick;
        }
    }

    private void OnDeleteShotClick(int num)
    {
        // num is the 1-based shot number, so the row sits at num - 1. The parent view is told
        // about the deleted shot before the row and its cells are removed.
        var curRow = _shotRows[num - 1];

        _parentView.OnShotDeleted(curRow.FlightData);

        curRow.DeleteShot();
        _leftScrollItem.DeleteItem(num - 1);
        _rightScrollItem.DeleteItem(num - 1);

        _layoutGroup.RemoveItem(_shotRows[num - 1].GetComponent<LayoutElementsGroup>());

        _shotRows.RemoveAt(num - 1);
    }

    private void UpdateAvgShotRow(SessionDataSort data)
    {
        // Moves the average row to the end of its parent's children before its data is set.
        _avgRowView.transform.SetAsLastSibling();
        _leftScrollItem.UpdateAvgItem();
        _rightScrollItem.UpdateAvgItem();
        _avgRowView.InitAvgItem(_parentView, data.dataListTFlightData);
    }
}
