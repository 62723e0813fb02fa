/*
 * A Selectable that acts like a button. The base transition runs on targetGraphic, and the same
 * tint is tweened onto AdditionalGraphics. onClick fires on a pointer click or a submit event
 * unless SetDisabled(true) has been called. SetDisabled also switches interactable, so the visuals
 * show the disabled state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MultipleImageButton : Selectable, IPointerClickHandler, ISubmitHandler
{
    public Graphic[] AdditionalGraphics;

    public UnityEvent onClick;

    /// <summary>
    /// Gates click and submit. Set only through SetDisabled.
    /// </summary>
    private bool _isDisabled = false;

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        // The base call runs first, so targetGraphic gets the standard transition before the extra
        // graphics are tinted.
        base.DoStateTransition(state, instant);

        Color tintColor;
        switch (state)
        {
            case Selectable.SelectionState.Normal:
                tintColor = colors.normalColor;
                break;
            case Selectable.SelectionState.Highlighted:
                tintColor = colors.highlightedColor;
                break;
            case Selectable.SelectionState.Pressed:
                tintColor = colors.pressedColor;
                break;
            case Selectable.SelectionState.Selected:
                tintColor = colors.selectedColor;
                break;
            case Selectable.SelectionState.Disabled:
                tintColor = colors.disabledColor;
                break;
            default:
                tintColor = Color.black;
                break;
        }
        if (gameObject.activeInHierarchy)
        {
            switch (transition)
            {
                case Transition.ColorTint:
                    ColorTween(tintColor * colors.colorMultiplier, instant);
                    break;
                default:
                    // Any transition other than ColorTint throws, after the base transition has
                    // already run.
                    throw new System.NotSupportedException();
            }
        }
    }

    void ColorTween(Color targetColor, bool instant)
    {
        // Without a targetGraphic, the additional graphics are not tinted either.
        if (targetGraphic == null)
        {
            return;
        }

        foreach (var graphic in AdditionalGraphics)
        {
            graphic.CrossFadeColor(targetColor, instant ? 0.0f : colors.fadeDuration, true, true);
        }
    }

    public void SetDisabled(bool disabled)
    {
        // Both flags change together here. Changing interactable elsewhere does not touch
        // _isDisabled.
        interactable = !disabled;
        _isDisabled = disabled;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only _isDisabled gates the click, so onClick is silenced only by SetDisabled(true).
        if (_isDisabled)
            return;

        onClick.Invoke();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        if (_isDisabled)
            return;

        onClick.Invoke();
    }
}
