using UnityEngine;

/// <summary>
/// The HIT / MISS banner after a practice shot.
/// </summary>
public class HitMissView : MonoBehaviour
{
    [SerializeField] private GameObject _hit;
    [SerializeField] private GameObject _miss;

    public void ShowHit()
    {
        _hit.SetActive(true);
        _miss.SetActive(false);
    }

    public void ShowMiss()
    {
        _hit.SetActive(false);
        _miss.SetActive(true);
    }

    public void HideAll()
    {
        _hit.SetActive(false);
        _miss.SetActive(false);
    }
}
