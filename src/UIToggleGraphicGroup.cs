/*
 * Fades a set of UI graphics in or out whenever a toggle changes. Each graphic's start color is
 * recorded once, and a coroutine blends it to or from clear over TransitionTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIToggleGraphicGroup : MonoBehaviour
{
    public Toggle Toggle;
    public Graphic[] ToggleTargets;
    public float TransitionTime = 0.5f;
    
    private Color[] StartColors;

    public void Start()
    {
        Toggle.onValueChanged.AddListener(OnToggleChanged);
        StartColors = new Color[ToggleTargets.Length];
        for (var i = 0; i < ToggleTargets.Length; i++)
        {
            StartColors[i] = ToggleTargets[i].color;
        }
        // Applies the toggle's current state right away, so the graphics match it from the first
        // frames.
        OnToggleChanged(Toggle.isOn);
    }

    private void OnToggleChanged(bool value)
    {
        // Stops any fade in progress, so two coroutines never write the same colors.
        StopAllCoroutines();
        StartCoroutine(SmoothColorLerp(value));
    }
    
    private IEnumerator SmoothColorLerp(bool value)
    {
        var timer = 0f;

        while (timer < 1f)
        {
            // Timer runs from 0 to 1 over TransitionTime seconds; at 0.5 s and 60 fps that takes
            // about 30 frames.
            timer += Time.deltaTime / TransitionTime;
            for (var i = 0; i < ToggleTargets.Length; i++)
            {
                // On, the graphics fade from clear up to their start colors; off, they fade from
                // the start colors to clear.
                if (value) ToggleTargets[i].color = Color.Lerp(Color.clear, StartColors[i], timer);
                else ToggleTargets[i].color = Color.Lerp(StartColors[i], Color.clear, timer);
            }
            yield return null;
        }
    }
}
