/*
 * Recolours a slider's graphics as a two-state switch: values of 1 or more count as on and
 * anything lower as off. Awake registers for value changes and applies the current value once, so
 * the starting state shows before the user moves the slider.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SliderElementsColorChanger : MonoBehaviour
{
    [Header("Enable/Disable")]
    [SerializeField]
    private Graphic[] _disabledElements;

    [SerializeField]
    private Graphic[] _enabledElements;

    [SerializeField]
    private Color _enabledColor;

    [SerializeField]
    private Color _disabledColor;

    [SerializeField]
    private Graphic _background;
      
    /// <summary>
    /// These defaults apply only when a background graphic is assigned.
    /// </summary>
    [SerializeField] private Color32 _onColor = new Color32(123, 193, 68, 255);
    [SerializeField] private Color32 _offColor = new Color32(174, 52, 0, 255);
    
    private Slider _slider;
    
    private void Awake()
    {
        _slider = GetComponent<Slider>();
        _slider.onValueChanged.AddListener(OnSliderValueChanged);
        OnSliderValueChanged(_slider.value);
    }

    private void OnSliderValueChanged(float val)
    {
        // isOff is true while the slider is below 1, so the off position tints _disabledElements
        // with _enabledColor.
        var isOff = val >= 1 ? false : true;
      
        foreach (var element in _disabledElements)
        {
            element.color = isOff ? _enabledColor : _disabledColor; 
        }
      
        // The two arrays always receive opposite colours, so exactly one group looks enabled.
        foreach (var element in _enabledElements)
        {
            element.color = isOff ? _disabledColor : _enabledColor; 
        }

        // The background is optional, so the slider works without one.
        if (_background != null)
        {
            _background.color = isOff ? _offColor : _onColor; 
        }
    }
}
