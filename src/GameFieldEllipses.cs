/*
 * Owns the game-field ellipse views, one per added record, and passes show, draw and reset
 * requests on to them. Each view's club index is the list count when it was added, so indices
 * follow insertion order.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameFieldEllipses : MonoBehaviour
{
    private readonly List<GameFieldEllipseView> _dispersionEllipses = new List<GameFieldEllipseView>();

    private GameSettings _settings => CGameManager.instance.UiHolder.GameSettings;

    public void Show(bool show)
    {
        foreach (var item in _dispersionEllipses)
        {
            item.gameObject.SetActive(show);
        }
    }

    public void AddNewEllipse(ShotsDispersionData data)
    {
        _dispersionEllipses.Add(GameFieldEllipseView.Create(_dispersionEllipses.Count, data));
        // A new view starts active or inactive according to the enabled setting.
        _dispersionEllipses[_dispersionEllipses.Count - 1].gameObject.SetActive(_settings.DispersionCirclesEnabled);
    }

    public void DrawDispersionEllipse(int index)
    {
        if (index + 1 > _dispersionEllipses.Count)
            return;

        _dispersionEllipses[index].DrawEllipse(_settings.IsDispersionDistanceTotal);
    }

    public void Reset()
    {
        foreach (var item in _dispersionEllipses)
        {
            // Each view's object is destroyed, not just dropped, before the list is cleared.
            Destroy(item.gameObject);
        }
        _dispersionEllipses.Clear();
    }
}
