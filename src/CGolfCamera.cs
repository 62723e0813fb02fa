using System;
using UnityEngine;

/// <summary>
/// The game camera: runs one camera behaviour at a time.
/// </summary>
public class CGolfCamera : MonoBehaviour
{
    public enum CAMERA_BEHAVIOR
    {
        CAMERA_FOLLOW_BEHIND_BALL,
        CAMERA_45_DEGREES,
        CAMERA_45_DEGREES_ZOOM,
        CAMERA_STATIC_USER_PERSPECTIVE
    }

    public void SetCameraBehavior(CAMERA_BEHAVIOR behavior)
    {
        throw new NotImplementedException("[challenge]");
    }

    public void SetBehaviorStaticCutBehindBall(bool enable, Vector3 position)
    {
        throw new NotImplementedException("[challenge]");
    }

    public void LookAtTarget(bool lookAt)
    {
        throw new NotImplementedException("[challenge]");
    }
}
