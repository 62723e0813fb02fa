/*
 * A slider used as a two-state switch. A press predicts the opposite end, and the release snaps to
 * it unless the value already matches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SliderToggle : Slider
{
	private float _predictValue;

	public override void OnPointerDown(PointerEventData eventData)
	{
		// Values of 1 or more predict 0, and anything lower predicts 1. For example 0.3 predicts
		// 1.
		_predictValue = value >= 1.0f ? 0.0f : 1.0f;
		base.OnPointerDown(eventData);
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);

		// A drag that ends anywhere else is still forced to the predicted end.
		if (!value.NearEquals(_predictValue, 4))
			value = _predictValue;
	}
}
