/*
 * Rotates a needle around Z to show a value. SetUpDialValues sets the value range, and
 * SetUpNeedlePositions (or the inspector fields plus Start) sets the start and end angles and the
 * direction. UpdateNeedle then maps a value to an angle by linear interpolation, or around the
 * midpoint for bi-directional dials. In the editor outside play mode, Update places negative and
 * bi-directional needles at their rest angle.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UI_NeedleAnimator : MonoBehaviour
{
    public enum NEEDLE_DIRECTION
    {
        EULER_POSITIVE,
        EULER_NEGATIVE,
        BI_DIRECTIONAL
    }
    public NEEDLE_DIRECTION needleDirection;
    [Range(0.0f,360.0f)]
    public float startPositionEuler = 0;
    [Range(0.0f,360.0f)]
    public float endPositionEuler = 0;

    float deltaAnglesEuler = 0;
    float midPositionEuler = 0;

    float dialValueAtStart = 0;
    float dialValueAtEnd = 0;
    float dialValueDelta = 0;

    float needlePositionEuler = 0;

    public float startValue
    {
        get
        {
            return dialValueAtStart;
        }
    }

    public float endValue
    {
        get
        {
            return dialValueAtEnd;
        }
    }
    void Start()
    {
        // Equal start and end angles mean a full 360-degree sweep; the negative direction flips
        // the sweep's sign, so 0 to 90 becomes a sweep of -90.
        deltaAnglesEuler = endPositionEuler - startPositionEuler;
        needlePositionEuler = startPositionEuler;
        if(endPositionEuler == startPositionEuler)
        {
            deltaAnglesEuler = 360;
        }
        if(needleDirection == NEEDLE_DIRECTION.EULER_NEGATIVE)
        {
            deltaAnglesEuler *= -1;
        }
        if(needleDirection == NEEDLE_DIRECTION.BI_DIRECTIONAL)
        {
            // For example, start 0 and end 180 give a midpoint at 90.
            midPositionEuler = deltaAnglesEuler / 2 + startPositionEuler;
        }
    }

    public void SetUpDialValues(float minValue,float maxValue)
    {
        dialValueAtStart = minValue;
        dialValueAtEnd = maxValue;

        // Reversed bounds are swapped so the start value is the smaller.
        if(dialValueAtStart > dialValueAtEnd)
        {
            dialValueAtStart = maxValue;
            dialValueAtEnd = minValue;
        }

        dialValueDelta = dialValueAtEnd - dialValueAtStart;
    }

    public void SetUpNeedlePositions(float startAngleEuler, float endAngleEuler, NEEDLE_DIRECTION direction)
    {
        needleDirection = direction;
        startPositionEuler = startAngleEuler;
        endPositionEuler = endAngleEuler;
        // Start is rerun to recompute the sweep and midpoint from the new angles.
        Start();
    }

    public void UpdateNeedle(float currentValue)
    {
        // Bi-directional dials ignore the value range set by SetUpDialValues and use the raw
        // value.
        if(needleDirection == NEEDLE_DIRECTION.BI_DIRECTIONAL)
        {
            BiDirectionalUpdate(currentValue);
            return;
        }
        // Clamp, then normalize: with range 0 to 100 and angles 0 to 270 positive, a value of 25
        // gives 0.25 of 270 = 67.5 degrees, and 150 clamps to 100, giving 270.
        currentValue = Mathf.Clamp(currentValue,dialValueAtStart,dialValueAtEnd);
        currentValue -= dialValueAtStart;

        float valueMultiplier = currentValue / dialValueDelta;

        needlePositionEuler = startPositionEuler;

        needlePositionEuler += deltaAnglesEuler * valueMultiplier;

        transform.localEulerAngles = new Vector3(0,0,needlePositionEuler);
    }

    /// <summary>
    /// The needle rotates from the midpoint by value / halfDelta, the value clamped to half the sweep
    /// either way so the needle stops at its ends. Positive values turn against the sweep direction.
    /// </summary>
    void BiDirectionalUpdate(float currentValue)
    {
        float halfDelta = deltaAnglesEuler / 2;
        currentValue = Mathf.Clamp(currentValue,-Mathf.Abs(halfDelta),Mathf.Abs(halfDelta));

        float valueMulitplier = currentValue / halfDelta;

        needlePositionEuler = midPositionEuler;
        // With start 0 and end 180, halfDelta is 90, and a value of 45 gives 90 - 45 = 45 degrees.
        needlePositionEuler -= halfDelta * valueMulitplier;

        transform.localEulerAngles = new Vector3(0,0,needlePositionEuler);
    }

    public void Reset()
    {
        // The rest angle is the start angle, or the midpoint for bi-directional needles.
        transform.localEulerAngles = new Vector3(0,0,startPositionEuler);
        if(needleDirection == NEEDLE_DIRECTION.BI_DIRECTIONAL)
        {
            transform.localEulerAngles = new Vector3(0,0,midPositionEuler);
        }
    }

    public void Update()
    {
        if(!Application.isPlaying)
        {
            if(needleDirection == NEEDLE_DIRECTION.EULER_NEGATIVE)
            {
                transform.localEulerAngles = new Vector3(0,0,startPositionEuler);
            }
            if(needleDirection == NEEDLE_DIRECTION.BI_DIRECTIONAL)
            {
                // Recomputes the midpoint every editor frame so inspector edits to the angles show
                // at once.
                Start();
                transform.localEulerAngles = new Vector3(0,0,midPositionEuler);
            }         
        }
    }
}
