/*
 * Camera behaviour that keeps the camera at a fixed downrange spot and points it at the target
 * each frame once a target is set. The spot is a constructor default or SetInitialPosition plus a
 * fixed offset.
 */
using UnityEngine;

public class CBehaviorStaticDownrange : IBehaviorInterface
{
    public CBehaviorStaticDownrange( Transform cameraTransform ) : base( cameraTransform )
    {
        m_initialPosition = new Vector3( 118.5f, 20.0f, 360.0f);
    }

    public void SetInitialPosition( Vector3 initialPosition )
    {
        // Example: passing (100, 0, 200) places the camera at (100, 5, 210).
        m_initialPosition = initialPosition + CamOffset;
    }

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
            // The position is rebuilt from m_initialPosition every frame, so the 0.9-unit step
            // back along the camera's facing does not accumulate.
            Vector3 forwardDir = m_cameraTransform.forward * -0.9f;
            m_cameraTransform.position = m_initialPosition + forwardDir;
            Quaternion lookAtRotation = Quaternion.LookRotation
                (Ball - m_cameraTransform.position );

            m_cameraTransform.rotation = Quaternion.Slerp( m_cameraTransform.rotation, 
                lookAtRotation,
                Time.deltaTime * m_transitionAcceleration * m_lookAtRate * 1.0f);

            // LookAt sets the rotation outright, so each frame ends with the camera facing the
            // target.
            m_cameraTransform.LookAt( m_target.transform.position );

        }
    }

    private Vector3 m_initialPosition;
    private Vector3 m_lerpStartPosition;

    Vector3 CamOffset = new Vector3(0.0f, 5.0f, 10.0f);
    Vector3 Ball = new Vector3(118.0f, 0.06f, 0.0f);
}
