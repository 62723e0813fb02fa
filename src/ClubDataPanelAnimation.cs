/*
 * Plays a one-shot panel entrance that moves the panel vertically and fades it, using two curves
 * sampled on one clock. StartAnimation restarts the coroutine after an optional delay.
 * StopAnimation halts it and applies the curves' values at time 0.
 */
using System.Collections;
using UnityEngine;

public class ClubDataPanelAnimation : MonoBehaviour
{
    [SerializeField] private AnimationCurve _moveCurve;
    [SerializeField] private AnimationCurve _alphaCurve;
    [SerializeField] private CanvasGroup _canvasGroup;

    private Coroutine _animCoroutine = null;

    public void StartAnimation(float delay = 0f)
    {
        if (_animCoroutine != null)
            StopCoroutine(_animCoroutine);
        _animCoroutine = StartCoroutine(StartAnimationProcess(delay));
    }

    public void StopAnimation()
    {
        if (_animCoroutine != null)
            StopCoroutine(_animCoroutine);
        
        ResetToDefaultState();
    }

    private void ResetToDefaultState()
    {
        AnimateFrame(0f);
    }

    private IEnumerator StartAnimationProcess(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Duration is the time of the move curve's last key, so that curve needs at least one key,
        // and the alpha curve is sampled over the same span.
        float length = _moveCurve.keys[_moveCurve.length - 1].time;
        float time = 0f;

        while (time < length)
        {
            time += Time.deltaTime;
            AnimateFrame(time);
            yield return null;
        }

        // Time usually overshoots the length on the final frame, so the last frame is applied
        // exactly at the length.
        AnimateFrame(length);
        _animCoroutine = null;
    }

    private void AnimateFrame(float time)
    {
        // Position
        float newPosY = _moveCurve.Evaluate(time);
        transform.localPosition = new Vector3(transform.localPosition.x, newPosY, transform.localPosition.z);

        // Alpha
        float newAlpha = _alphaCurve.Evaluate(time);
        _canvasGroup.alpha = newAlpha;
    }

}
