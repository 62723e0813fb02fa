/*
 * A Button whose tint goes to every Graphic under targetGraphic's parent, not just the target. The
 * list is gathered from that parent's children the first time it is needed and then reused.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiImageButton : Button
{
	public Graphic[] _graphics;

	protected Graphic[] Graphics
	{
		get
		{
			if (_graphics == null)
			{
				// Collected only while _graphics is null. Graphics added later are not picked up.
				_graphics = targetGraphic.transform.parent.GetComponentsInChildren<Graphic>();
			}
			return _graphics;
		}
	}

	protected override void DoStateTransition(SelectionState state, bool instant)
	{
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
		// Nothing is tweened while the object is inactive in the hierarchy.
		if (gameObject.activeInHierarchy)
		{
			switch (this.transition)
			{
				case Selectable.Transition.ColorTint:
					ColorTween(tintColor * this.colors.colorMultiplier, instant);
					break;
				default:
					// Only ColorTint is handled; any other transition mode throws.
					throw new System.NotSupportedException();
			}
		}
	}

	void ColorTween(Color targetColor, bool instant)
	{
		if (targetGraphic == null)
		{
			return;
		}

		foreach (var graphic in Graphics)
		{
			// CrossFadeColor is told to ignore the time scale and to fade alpha as well.
			graphic.CrossFadeColor(targetColor, instant ? 0.0f : this.colors.fadeDuration, true, true);
		}
	}
}
