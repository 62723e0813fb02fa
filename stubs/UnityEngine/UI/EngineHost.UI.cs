// Stand-in for the Unity engine: the host's UI input (click, typing, picking a dropdown option).
// A click goes through the event system as a pointer's would; typing and picking act as a user would.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class EngineHost
{
    // A press and release on the object: enter, down (which may select it), up, click on the object that took the
    // press (walking up from the object), exit. True if a click handler ran.
    private static bool PointerClick(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        var es = EventSystem.current;
        var raycaster = go.GetComponentInParent<BaseRaycaster>();
        var cam = raycaster != null ? raycaster.eventCamera : null;
        var data = new PointerEventData(es) { button = PointerEventData.InputButton.Left, clickCount = 1, eligibleForClick = true };
        data.position = data.pressPosition = ScreenPointOf(go, cam);
        data.pointerCurrentRaycast = data.pointerPressRaycast = new RaycastResult { gameObject = go, module = raycaster, screenPosition = data.position };

        data.pointerEnter = go;
        for (var t = go.transform; t != null; t = t.parent) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);

        if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != es.currentSelectedGameObject) es.SetSelectedGameObject(null, data);
        var pressed = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
        var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
        if (pressed == null) pressed = clickHandler;
        data.pointerPress = pressed;
        data.rawPointerPress = go;
        data.pointerClick = clickHandler;

        ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
        bool handled = clickHandler != null && pressed == clickHandler && ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);

        for (var t = go != null ? go.transform : null; t != null; t = t.parent) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
        data.pointerEnter = null;
        data.eligibleForClick = false;
        data.pointerPress = null;
        return handled;
    }

    // A text shows while enabled and not empty, unless faded out (its colour's or its renderer's alpha at zero).
    private static bool TextShown(Text t)
    {
        if (!t.enabled || string.IsNullOrEmpty(t.text) || t.color.a <= 0f) return false;
        var cr = t.GetComponent<CanvasRenderer>();
        return cr == null || cr.GetAlpha() > 0f;
    }

    // The centre of the object on the screen: of its rect for UI objects (world x, y without a camera).
    private static Vector2 ScreenPointOf(GameObject go, Camera cam)
    {
        if (go.transform is RectTransform rt) return RectTransformUtility.WorldToScreenPoint(cam, rt.TransformPoint(rt.rect.center));
        var c = cam != null ? cam : Camera.main;
        return c != null ? (Vector2)c.WorldToScreenPoint(go.transform.position) : Vector2.zero;
    }

    // Types into an input field as a user would: it takes focus, each character goes through onValidateInput
    // (a '\0' drops it) and the character limit, raising onValueChanged per change; then editing ends (onEndEdit).
    // '\b' deletes, '\n' submits a single-line field. False if the field cannot take focus.
    public static bool TypeText(InputField field, string text)
    {
        if (field == null) return false;
        if (!field.isFocused) field.ActivateInputField();
        if (!field.isFocused) return false;
        foreach (var c in text ?? "") field.ProcessChar(c);
        if (field.isFocused) field.DeactivateInputField();
        return true;
    }

    // Picks the option with this text, as a user would: false if the dropdown is not active and interactable.
    // An unknown option is an error.
    public static bool SelectOption(Dropdown dropdown, string optionText)
    {
        if (dropdown == null) return false;
        int index = dropdown.options.FindIndex(o => o != null && o.text == optionText);
        if (index < 0) throw new ArgumentException("No option '" + optionText + "' in " + dropdown.name);
        if (!dropdown.IsActive() || !dropdown.IsInteractable()) return false;
        dropdown.value = index;
        return true;
    }
}
