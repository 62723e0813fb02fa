/*
 * Sizes the cells of a group's average row and of every registered shot row. All cells share one
 * width, taken from the header area and the average row's element count. The last four cells of
 * each row show only in the extended view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShotHistoryItemLayoutGroup : MonoBehaviour
{
    [SerializeField] private ShotHistoryLayoutGroupEvents _parentGroupEvents;
    [SerializeField] private RectTransform _headerAreaTransform;

    [SerializeField] private LayoutElement _clubElement;

    [SerializeField] private LayoutElementsGroup _avgItemGroup;

    [SerializeField] private float _minElementWidth = 120;

    /// <summary>
    /// Rows are added and removed by their owner. UpdateGroup touches only rows registered at the
    /// time it runs.
    /// </summary>
    private List<LayoutElementsGroup> _items = new List<LayoutElementsGroup>();

    private bool _isExtendedEnabled = false;

    private void Start()
    {
        EnableExtendedView(false);
        _parentGroupEvents.OnShowExtendedEvent += EnableExtendedView;
    }

    private void OnDestroy()
    {
        _parentGroupEvents.OnShowExtendedEvent -= EnableExtendedView;
    }

    public void AddItem(LayoutElementsGroup item)
    {
        _items.Add(item);
    }

    public void RemoveItem(LayoutElementsGroup item)
    {
        _items.Remove(item);
    }

    public void EnableExtendedView(bool enable)
    {
        _isExtendedEnabled = enable;
        UpdateGroup();
    }

    public void UpdateGroup()
    {
        // The last four children of each row are treated as the extended columns, so every row
        // needs at least four children.
        for (int i = _avgItemGroup.ChildElements.Length - 4; i < _avgItemGroup.ChildElements.Length; i++)
        {
            _avgItemGroup.ChildElements[i].gameObject.SetActive(_isExtendedEnabled);
        }
        foreach (var item in _items)
        {
            for (int i = item.ChildElements.Length - 4; i < item.ChildElements.Length; i++)
            {
                item.ChildElements[i].gameObject.SetActive(_isExtendedEnabled);
            }
        }

        int elCount = _avgItemGroup.GetElementsCount();
        // Every width comes from the average row's count. With a 960-wide area and 6 elements,
        // each cell is 160 and each row 960.
        float elementWidth = Mathf.Max(_headerAreaTransform.rect.width / elCount, _minElementWidth);

        // The group, the club cell and every row parent get the full row width, so they line up
        // with each other.
        GetComponent<LayoutElement>().minWidth = elementWidth * elCount;

        _clubElement.minWidth = elementWidth * elCount;

        foreach (var item in _items)
        {
            item.ParentElement.minWidth = elementWidth * elCount;
            for (int i = 0; i < item.ChildElements.Length; i++)
            {
                item.ChildElements[i].minWidth = elementWidth;
            }
        }

        _avgItemGroup.ParentElement.minWidth = elementWidth * elCount;
        for (int i = 0; i < _avgItemGroup.ChildElements.Length; i++)
        {
            _avgItemGroup.ChildElements[i].minWidth = elementWidth;
        }
    }
}
