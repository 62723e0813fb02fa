/*
 * Sizes the column headers so they share the header area evenly but never drop below a minimum
 * width. The extra columns are hidden until the parent ShotHistoryLayoutGroupEvents raises its
 * extended-view event.
 */
using System.Linq;
using UnityEngine;

public class ShotHistoryHeaderLayoutGroup : MonoBehaviour
{
    [SerializeField] private RectTransform _headerAreaTransform;
    [SerializeField] private LayoutElementsGroup[] _headerGroups;
    [SerializeField] private float _minElementWidth = 120;

    private void Start()
    {
        // Starts collapsed, then follows the parent's event for as long as this object exists.
        EnableExtendedView(false);
        ShotHistoryLayoutGroupEvents parent = GetComponentInParent<ShotHistoryLayoutGroupEvents>();
        if (parent != null)
            parent.OnShowExtendedEvent += EnableExtendedView;
    }

    private void OnDestroy()
    {
        ShotHistoryLayoutGroupEvents parent = GetComponentInParent<ShotHistoryLayoutGroupEvents>();
        if (parent != null)
            parent.OnShowExtendedEvent -= EnableExtendedView;
    }

    public void EnableExtendedView(bool enable)
    {
        LayoutElementsGroup lastGr = _headerGroups[_headerGroups.Length - 1];
        // Only the last header group toggles, and only its children from index 2 on; its first two
        // always stay visible.
        for (int i = 2; i < lastGr.ChildElements.Length; i++)
        {
            lastGr.ChildElements[i].gameObject.SetActive(enable);
        }

        int elCount = _headerGroups.Sum(gr => gr.GetElementsCount());
        // For example, a 1200-wide area with 8 elements gives 150 each, but with 12 elements the
        // 100 is raised to the 120 minimum.
        float elementWidth = Mathf.Max(_headerAreaTransform.rect.width / elCount, _minElementWidth);

        foreach (LayoutElementsGroup gr in _headerGroups)
        {
            gr.ParentElement.minWidth = gr.GetElementsCount() * elementWidth;
            foreach (var childEl in gr.ChildElements)
            {
                childEl.minWidth = elementWidth;
            }
        }
    }
}
