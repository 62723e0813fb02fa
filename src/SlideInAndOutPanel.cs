using System.Collections.Generic;
using UnityEngine;

public class SlideInAndOutPanel : MonoBehaviour
{
    private IShowable _showable;
    /// <summary>
    /// Shared by every panel; holds panels shown but not yet hidden or destroyed, in show order.
    /// </summary>
    private static readonly List<SlideInAndOutPanel> _activePanels = new List<SlideInAndOutPanel>();

    public static void HideAll()
    {
        // Ends only because each Hide removes its panel from the list; panels are hidden newest
        // first.
        while (_activePanels.Count > 0)
        {
            _activePanels[_activePanels.Count - 1].Hide();
        }   
    }

    private void Awake()
    {
        // May be null, in which case Show and Hide only update the list.
        _showable = GetComponent<IShowable>();
    }

    private void OnDestroy()
    {
        // Keeps destroyed panels out of the list, so HideAll never reaches them.
        _activePanels.Remove(this);
    }

    public void Show()
    {
        _activePanels.Add(this);

        if(_showable != null)
            _showable.Show();
    }

    public void Hide()
    {
        _activePanels.Remove(this);

        if(_showable != null)
            _showable.Hide();
    }
}
