/*
 * Shows a UI arrow whose placement and orientation depend on the sign of a value, then fades it in
 * over a few frames. AnimateArrow hides the arrow and stops any fade already running, then sends
 * the value to Positive or Negative. Those two methods anchor, offset and rotate or flip the
 * arrow's RectTransform. Unless the value falls inside the centre band, they start the fade
 * coroutine, which raises alpha until it reaches 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ArrowAnimation : MonoBehaviour
{
    public Image Arrow
    {
        get { return _arrow; }
        
    }
    [SerializeField] private Image _arrow;
    [SerializeField] private RectTransform _arrowTransform;
    /// <summary>
    /// Sets the fade speed: each frame adds smoothDeltaTime * (1 / 0.1) * 0.75, so at 60 fps alpha
    /// rises by about 0.125 per frame and reaches 1 in roughly 8 frames.
    /// </summary>
    private const float animationTime = 0.1f;
    /// <summary>
    /// Holds the RGB of the latest AnimateArrow call, which SetArrowAlpha reuses on every write;
    /// before the first call it is the default colour, so ResetArrow then writes transparent black.
    /// </summary>
    private Color _color;

    [SerializeField]
    private bool _invertArrow =
        false; //According to logic, if a currentValue is greater thatn the centered valuer, the arrow will point to up side. However when this is set to true, the rule is inverted. Which means arrow will point down side if a value is greater that the center value.

    [SerializeField] private bool _upDown = false;

    [SerializeField] private float _leftXPos = -15f;
    [SerializeField] private float _rightXPos = 15f;
    
    public void ResetArrow()
    {
        SetArrowAlpha(0);
    }

	
    /// <summary>
    /// A value of exactly 0 matches neither branch, so the arrow just stays hidden after the alpha
    /// reset.
    /// </summary>
    public void AnimateArrow(float value, Color arrowColor, float centerVal = 0, bool canCenter = false)
    {
        _color = arrowColor;
        // Stopping the previous fade first keeps two coroutines from raising the same alpha
        // together.
        StopAllCoroutines();
        SetArrowAlpha(0);
        if ( (value<0 && _invertArrow == false) || (value > 0 && _invertArrow) )
        {
            Negative(value, centerVal, canCenter);
        }

        if ( (value > 0 && _invertArrow == false) || value < 0 && _invertArrow )
        {
            Positive(value, centerVal, canCenter);
        }
    }

    void SetArrowAlpha(float alpha)
    {
        _arrow.color = new Color(_color.r, _color.g, _color.b, alpha);
    }

    void Positive(float currentDataAmount, float centeredValue, bool canCenter)
    {
        // In horizontal mode a positive arrow sits at the right edge, _rightXPos from the anchor,
        // and is rotated 180 degrees; Negative uses the left edge and 0 degrees.
        if ( _upDown == false )
        {
            _arrowTransform.anchorMin = new Vector2(1f, 0.5f);
            _arrowTransform.anchorMax = new Vector2(1f, 0.5f);
            _arrowTransform.anchoredPosition = new Vector2(_rightXPos, _arrowTransform.anchoredPosition.y);
            _arrowTransform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else
        {
	        
            // In up/down mode both directions anchor at the left edge, and only the Y scale tells
            // them apart: 1 here and -1 in Negative.
            _arrowTransform.anchorMin = new Vector2(0f, 0.5f);
            _arrowTransform.anchorMax = new Vector2(0f, 0.5f);
            _arrowTransform.anchoredPosition = new Vector2(_leftXPos, _arrowTransform.anchoredPosition.y);
            _arrowTransform.localScale = new Vector3(1, 1, 1);
        }

        // The band is open at both ends: with centeredValue 2, a value of 1.5 stays hidden and 2
        // animates; with centeredValue 0 the band is empty, so every nonzero value animates.
        if ( canCenter == true &&
             (currentDataAmount > -Mathf.Abs(centeredValue) && currentDataAmount < Mathf.Abs(centeredValue)) )
        {
            SetArrowAlpha(0f);
        }
        else
        {
            StartCoroutine(AnimateArrow());
        }
    }


    void Negative(float currentDataAmount, float centeredValue, bool canCenter)
    {
        if ( _upDown == false )
        {
            _arrowTransform.anchorMin = new Vector2(0f, 0.5f);
            _arrowTransform.anchorMax = new Vector2(0f, 0.5f);
            _arrowTransform.anchoredPosition = new Vector2(_leftXPos, _arrowTransform.anchoredPosition.y);
            _arrowTransform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            _arrowTransform.anchorMin = new Vector2(0f, 0.5f);
            _arrowTransform.anchorMax = new Vector2(0f, 0.5f);
            _arrowTransform.anchoredPosition = new Vector2(_leftXPos, _arrowTransform.anchoredPosition.y);
            _arrowTransform.localScale = new Vector3(1, -1, 1);
        }

        if ( canCenter == true &&
             (currentDataAmount > -Mathf.Abs(centeredValue) && currentDataAmount < Mathf.Abs(centeredValue)) )
            SetArrowAlpha(0f);
        else
            StartCoroutine(AnimateArrow());
    }

    private IEnumerator AnimateArrow()
    {
        // Alpha is read back from the image each frame, so the fade continues from whatever
        // SetArrowAlpha last wrote.
        while ( _arrow.color.a < 1f )
        {
            SetArrowAlpha(_arrow.color.a + Time.smoothDeltaTime * 1 / animationTime * 0.75f);
            yield return null;
        }

        // The final increment can overshoot 1, so the alpha is set to exactly 1 at the end.
        SetArrowAlpha(1);
    }
    
}
