using UnityEngine;

/// <summary>
/// Simple helper script to rotate the transform of the gameobject that it is attached to by -360deg over 1 second.  It takes time from
/// the Time class, so that should be frame rate independent.
/// </summary>
public class SpinningTransform : MonoBehaviour
{
    /// <summary>
    /// How many degrees the transform rotates over the course of 1 second.
    /// </summary>
    private const float DegreesPerSecond = -360.0f;

    /// <summary>
    /// Simple helper to rotate around the z axis (because we’re rotating a panel that faces in z which is kind of funny) and
    /// scaling the degrees we rotate by the time delta to ensure stability of frame time.
    /// </summary>
    void Update()
    {
        // At 60 fps deltaTime is about 0.0167, giving -6 degrees per frame and -360 per second
        // whatever the frame rate.
        float fDegreesToRotate = DegreesPerSecond * Time.deltaTime;
        // Rotate defaults to local space, so this spins about the object's own z axis.
        gameObject.transform.Rotate(Vector3.forward, fDegreesToRotate);
    }

}
