/*
 * Shows a Toggle's state on extra checkmark graphics, applied once in Awake and again on every
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleExtension : MonoBehaviour
{
    [SerializeField]
    private Graphic[] _additionalCheckmarks;

    private Toggle _toggle;
    
    private void Awake()
    {
        _toggle = GetComponent<Toggle>();
        _toggle.onValueChanged.AddListener(OnToggled);
        OnToggled(_toggle.isOn);
    }

    private void OnToggled(bool isOn)
    {
        foreach (var checkmark in _additionalCheckmarks)
        {
            // The colour becomes opaque white when on and fully transparent when off, replacing
            // any earlier tint.
            checkmark.color = new Color(1,1,1, isOn ? 1 : 0); 
        }
    }
}
