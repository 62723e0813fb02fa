/*
 * Camera behaviour that pulls the camera toward the target and toward m_followHeight above it each
 * frame. It then backs the camera off along its own forward axis and slerps its rotation toward
 * the target. The rates, radius and height come from the base class.
 */
using UnityEngine;

public class CBehaviorFollowBehind : IBehaviorInterface
{
    public CBehaviorFollowBehind( Transform cameraTransform ) : base( cameraTransform ) {}

    public override void Init( GameObject target )
    {
        if( target != null )
        {
            m_target = target;
        }
    }

    public override void Update()
    {
        if( m_target != null )
        {
            m_transitionAcceleration += Time.deltaTime * 0.0f;
            Mathf.Clamp( m_transitionAcceleration, 0.0f, 1.0f );
            // Example: at distance 12 with radius 10, pullInRange is 2, so moveVector is
            // dir*(1+2)*0.2 = 0.6 units toward the target. At distance radius-1 the factor is
            // zero, and any closer the camera moves away.
            Vector3 targetDir = m_target.transform.position - m_cameraTransform.position;
            float distanceToTarget = targetDir.magnitude;
            float pullInRange = distanceToTarget - m_followRadius;

            targetDir.Normalize();

            float moveScale = Mathf.Min( m_followRate * m_transitionAcceleration  * Time.deltaTime, 0.75f);
            Vector3 moveVector = (targetDir + ( targetDir * pullInRange )) * 0.2f;

            float heightBuffer = m_target.transform.position.y + m_followHeight;

            // The vertical step closes this fraction of the gap to the desired height, capped at
            // 0.75 of the gap per frame.
            moveScale = Mathf.Min( m_followHeightRate * m_transitionAcceleration * Time.deltaTime, 0.75f);
            moveVector.y += (heightBuffer - m_cameraTransform.position.y) * moveScale;

            m_cameraTransform.position += moveVector;
            // Steps one unit back along the camera's current facing, after the pull toward the
            // target has been applied.
            Vector3 forwardDir = m_cameraTransform.forward * -1;
            m_cameraTransform.position = m_cameraTransform.position + forwardDir;

            Quaternion lookAtRotation = Quaternion.LookRotation
                ( m_target.transform.position - m_cameraTransform.position );

            m_cameraTransform.rotation = Quaternion.Slerp( m_cameraTransform.rotation, 
                lookAtRotation,
                Time.deltaTime * m_transitionAcceleration * m_lookAtRate * 1.0f);
        }

    }
}
