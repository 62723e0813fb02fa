/*
 * Camera behaviour that, once a target is set, holds the camera at a fixed position and Euler
 * rotation every frame, optionally turning it to face the target.
 */
using UnityEngine;

public class CBehavior45DegreesZoom : IBehaviorInterface
{
    public CBehavior45DegreesZoom( Transform cameraTransform ) : base( cameraTransform )
    {
        m_initialPosition = new Vector3( 162.0f, 76.0f, 158.0f);
        m_CamRotation = new Vector3( 61.0f,342.0f, 355.0f );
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
            m_cameraTransform.position = m_initialPosition;
            m_cameraTransform.rotation = Quaternion.Euler( m_CamRotation );
            // m_lookAtTarget is declared outside this file; when true, LookAt replaces the fixed
            // rotation assigned just above.
            if( m_lookAtTarget ) m_cameraTransform.LookAt( m_target.transform );
        }
    }

    private Vector3 m_initialPosition;
    private Vector3 m_CamRotation;
}
