using System;
using UnityEngine;

/// <summary>
/// The HIT / MISS banner after a practice shot.
/// </summary>
public class HitMissView : MonoBehaviour
{
    public void ShowHit()
    {
        throw new NotImplementedException("[practice]");
    }

    public void ShowMiss()
    {
        throw new NotImplementedException("[practice]");
    }

    public void HideAll()
    {
        throw new NotImplementedException("[practice]");
    }
}
