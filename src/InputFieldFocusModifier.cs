/*
 * Hides the placeholder while the input is selected and shows it after deselection only if the
 * input is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InputFieldFocusModifier : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    [SerializeField]
    private InputField _input;

    [SerializeField]
    private GameObject _placeholder;

    private void Start()
    {
        // eventData is unused, so null is a valid argument here; this sets the placeholder's first
        // state.
        OnDeselect(null);
    }

    public void OnSelect(BaseEventData eventData)
    {
        _placeholder.SetActive(false);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        _placeholder.SetActive(string.IsNullOrEmpty(_input.text));
    }
}
