/*
 * Relays the extended-view switch to any layout group that has subscribed to it.
 */
using System;
using UnityEngine;

public class ShotHistoryLayoutGroupEvents : MonoBehaviour
{
    public Action<bool> OnShowExtendedEvent;

    public void ShowExtendedShotHistory(bool show)
    {
        OnShowExtendedEvent?.Invoke(show);
    }
}
