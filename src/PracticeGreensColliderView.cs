using System;
using UnityEngine;

/// <summary>
/// A collider part of a green target; hands the ball to its target view.
/// </summary>
public class PracticeGreensColliderView : MonoBehaviour
{
    public void Init(PracticeGreensTargetView targetView)
    {
        throw new NotImplementedException("[practice]");
    }
}
