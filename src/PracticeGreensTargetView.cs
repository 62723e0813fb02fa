/*
 * Hands this target to every child collider view, then reports the detect service's hit result for
 * a ball's position to the receiver given in Init.
 */
using UnityEngine;

public class PracticeGreensTargetView : MonoBehaviour
{
    private ITargetHitResultReceiver _hitResultReceiver;
    
    private PracticeGreensColliderView[] _targetPracticeColliderViews;
    private GreensDetectService _detectService;


    public void Remove()
    {
        _hitResultReceiver = null;
        Destroy(gameObject);    
    }

    /// <summary>
    /// Call Init before CheckBall, which calls the receiver without a null check.
    /// </summary>
    public void Init(ITargetHitResultReceiver hitResultReceiver)
    {
        _hitResultReceiver = hitResultReceiver;
        _targetPracticeColliderViews = gameObject.GetComponentsInChildren<PracticeGreensColliderView>();
        foreach (PracticeGreensColliderView colliderView in _targetPracticeColliderViews)
        {
            colliderView.Init(this);
        }
    }

    public void CheckBall(Transform ballTrans)
    {
        // The service is found on first use and cached; if none exists, each call searches again
        // and reports nothing.
        if(_detectService == null)
            _detectService = FindObjectOfType(typeof(GreensDetectService)) as GreensDetectService;
        if(_detectService != null)
            _hitResultReceiver.SetBallHitResult(_detectService.CheckIsHit(ballTrans.position));
    }
    
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        // The line is 30 × 0.9144 × 0.5 = 13.716 units long.
        Gizmos.DrawLine(transform.position,transform.position+Vector3.right*30*0.9144f*0.5f);
    }
}
