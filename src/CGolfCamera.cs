using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game camera: runs one camera behaviour at a time. The user's perspective is where the scene placed the camera;
/// the others follow the ball or look at the pin, and a static cut waits behind where the ball will come to rest.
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

    private readonly Dictionary<CAMERA_BEHAVIOR, IBehaviorInterface> _behaviors = new Dictionary<CAMERA_BEHAVIOR, IBehaviorInterface>();
    private CBehaviorStaticDownrange _staticCut;
    private IBehaviorInterface _current;
    private CAMERA_BEHAVIOR? _currentBehavior;
    private Vector3 _userPosition;
    private Quaternion _userRotation;

    private static GameObject Ball => CSimulationManager.instance.ball.gameObject;

    private static GameObject Pin => FindObjectOfType<PinManager>().gameObject;

    private void Awake()
    {
        _userPosition = transform.position;
        _userRotation = transform.rotation;
        _behaviors[CAMERA_BEHAVIOR.CAMERA_FOLLOW_BEHIND_BALL] = new CBehaviorFollowBehind(transform);
        _behaviors[CAMERA_BEHAVIOR.CAMERA_45_DEGREES] = new CBehavior45DegreesZoom(transform);
        _behaviors[CAMERA_BEHAVIOR.CAMERA_45_DEGREES_ZOOM] = new CBehavior45DegreesZoom(transform);
        _staticCut = new CBehaviorStaticDownrange(transform);
    }

    /// <summary>Switches to a behaviour, aimed at the ball in play (the pin for the plain 45-degree view); asking for
    /// the current one again changes nothing.</summary>
    public void SetCameraBehavior(CAMERA_BEHAVIOR behavior)
    {
        if (_currentBehavior == behavior) return;
        _currentBehavior = behavior;
        if (behavior == CAMERA_BEHAVIOR.CAMERA_STATIC_USER_PERSPECTIVE)
        {
            _current = null;
            transform.position = _userPosition;
            transform.rotation = _userRotation;
            return;
        }
        _current = _behaviors[behavior];
        _current.Init(behavior == CAMERA_BEHAVIOR.CAMERA_45_DEGREES ? Pin : Ball);
    }

    /// <summary>Cuts to the static camera beyond the ball's resting position, facing the ball or, with lookAtPin, the
    /// pin.</summary>
    public void SetBehaviorStaticCutBehindBall(bool lookAtPin, Vector3 restingPosition)
    {
        _staticCut.SetInitialPosition(restingPosition);
        _staticCut.Init(lookAtPin ? Pin : Ball);
        _current = _staticCut;
        _currentBehavior = null;
    }

    public void LookAtTarget(bool lookAt)
    {
        if (_current != null)
            _current.LookAtTarget = lookAt;
    }

    private void LateUpdate()
    {
        _current?.Update();
    }
}
