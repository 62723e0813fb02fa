using UnityEngine;

/// <summary>
/// Base of the camera behaviours: each moves the camera towards its target every frame, at the follow distances and
/// rates set here.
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
        m_transitionAcceleration = 1f;
        m_followRadius = 8f;
        m_followRate = 1f;
        m_followHeight = 3f;
        m_followHeightRate = 2f;
        m_lookAtRate = 4f;
    }

    /// <summary>Whether the camera turns to face its target.</summary>
    public bool LookAtTarget
    {
        get { return m_lookAtTarget; }
        set { m_lookAtTarget = value; }
    }

    public abstract void Init(GameObject target);

    public abstract void Update();
}
