/*
 * Turns a slider into an on/off switch for SkyPro: the first event trigger flips it between 0 and
 * 1, and each value change reports whether it is at 1 to the one registered callback. A separate
 * indicator object shows readiness.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class SkyProInstructionsView : MonoBehaviour
{
    [SerializeField] private Slider _skyProSlider;
    [SerializeField] private GameObject _conectionIndicator;
    
    private Action<bool> _callback;

    private void Start()
    {
        _skyProSlider.GetComponent<EventTrigger>().triggers[0].callback.AddListener(delegate { _skyProSlider.value = _skyProSlider.value >= 1f ? 0f : 1f; });
    }

    private void OnEnable()
    {
        _skyProSlider.onValueChanged.AddListener(OnSkyProSliderChanged);
        // Set after the listener is added, so if this changes the value the callback hears the
        // current running state.
        _skyProSlider.value = SkyProBLEManager.IsRunning ? 1f : 0f;
    }

    private void OnDisable()
    {
        _skyProSlider.onValueChanged.RemoveListener(OnSkyProSliderChanged);
    }

    public void RegisterDalviRelEnablingCallback(Action<bool> callback)
    {
        _callback = callback;
    }

    public void SetReadyStatus(bool ready)
    {
        _conectionIndicator.SetActive(ready);
    }

    private void OnSkyProSliderChanged(float val)
    {
        bool skyProEnabled = _skyProSlider.value >= 1f;

        _callback?.Invoke(skyProEnabled);
    }

}
