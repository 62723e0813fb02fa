using UnityEngine;

/// <summary>
/// A collider part of a green target: the surface that the landing ray test reads, kept with the target it belongs to.
/// </summary>
public class PracticeGreensColliderView : MonoBehaviour
{
    private PracticeGreensTargetView _targetView;

    public void Init(PracticeGreensTargetView targetView)
    {
        _targetView = targetView;
    }
}
