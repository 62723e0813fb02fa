using UnityEngine;

/// <summary>
/// Base of the camera behaviours: each moves the camera towards its target every frame.
/// </summary>
public abstract class IBehaviorInterface
{
    protected GameObject m_target;
    protected Transform m_cameraTransform;
    protected bool m_lookAtTarget;
    protected float m_transitionAcceleration;
    protected float m_followRadius;
    protected float m_followRate;
    protected float m_followHeight;
    protected float m_followHeightRate;
    protected float m_lookAtRate;

    protected IBehaviorInterface(Transform cameraTransform)
    {
        m_cameraTransform = cameraTransform;
    }

    public abstract void Init(GameObject target);

    public abstract void Update();
}
