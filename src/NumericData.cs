/*
 * Drives one gauge widget whose optional parts (value text, degree label, left and right fill
 * images, arrow image, slider, rotating object, needle and arrow animation) are each skipped when
 * not assigned. Initialize must run first, since Reset and UpdateData do nothing and AnimateData
 * starts nothing until it sets initialized. UpdateData applies a value at once, while AnimateData
 * runs a coroutine that counts the value up from zero over about half a second and then fades in
 * the direction arrow. Both share helpers for font size, text, fills and needle; in center mode,
 * values strictly inside plus or minus centeredValue show the word CENTER instead of a number.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NumericData : MonoBehaviour
{
	private const string TitleFormat = "<color=#8bc400ff>{0}</color>";

	private const string TitleFormatWithMeasurements = "<color=#8bc400ff>{0} / </color>{1}";

	[SerializeField]
	private Text titleText;

	[SerializeField]
	private Text dataAmount;

	[SerializeField]
	private Text degreeLabel;

	[SerializeField]
	private Image filledSpriteR;

	[SerializeField]
	private Image filledSpriteL;

	[SerializeField]
	private Image arrowSprite;

	[SerializeField]
	private bool isVerticalArrow;

	[SerializeField]
	private Slider barGraph;

	[SerializeField]
	private GameObject rollObject;

	[SerializeField]
	private ArrowAnimation _valueArrowAnim;

	public bool fillAmountShouldFlip = false;

	/// <summary>
	/// Font size read in Initialize, which Reset and SetValueFontSize go back to after the enlarged
	/// CENTER text.
	/// </summary>
	private int fontStartSize = 0;

	/// <summary>
	/// Suffix appended after every displayed number.
	/// </summary>
	private string specialChar = string.Empty;

	/// <summary>
	/// Found lazily among the children by Initialize.
	/// </summary>
	private UI_NeedleAnimator needle = null;

	private bool initialized = false;

	public void Reset()
	{
		if (!initialized)
		{
			return;
		}
		if (dataAmount != null)
		{
			// Shows 0 with the suffix and restores the stored font size.
			dataAmount.text = 0.ToString() + specialChar;
			dataAmount.fontSize = fontStartSize;
		}
		if (degreeLabel != null)
		{
			degreeLabel.gameObject.SetActive(true);
		}
		if (filledSpriteR != null)
		{
			filledSpriteR.fillAmount = 0f;
		}
		if (filledSpriteL != null)
		{
			filledSpriteL.fillAmount = 0f;
		}
		if (rollObject != null)
		{
			rollObject.transform.localEulerAngles = Vector3.zero;
		}
		if (needle != null)
		{
			needle.Reset();
		}
		if (barGraph != null)
		{
			barGraph.value = 0f;
		}
		if (arrowSprite != null)
		{
			arrowSprite.color = new Color(arrowSprite.color.r, arrowSprite.color.g, arrowSprite.color.b, 0f);
		}
		if (_valueArrowAnim != null)
		{
			_valueArrowAnim.ResetArrow();
		}
	}

	public void Initialize(int startingAmount, int maxAmount = 1, string title = "", string measurment = "", bool canCenter = false, string special = "")
	{
		specialChar = special;
		if (titleText != null)
		{
			if (!string.IsNullOrEmpty(measurment))
			{
				titleText.text = string.Format(TitleFormatWithMeasurements, title, measurment);
			}
			else
			{
				titleText.text = string.Format(TitleFormat, title);
			}
		}
		if (dataAmount != null)
		{
			fontStartSize = dataAmount.fontSize;
			if (canCenter)
			{
				dataAmount.fontSize = 50;
				dataAmount.text = "CENTER";
				if (degreeLabel != null)
				{
					degreeLabel.gameObject.SetActive(false);
				}
			}
			else
			{
				if (degreeLabel != null)
				{
					degreeLabel.gameObject.SetActive(true);
				}
				dataAmount.text = Mathf.RoundToInt(startingAmount) + special;
			}
		}
		if (filledSpriteR != null)
		{
			filledSpriteR.fillAmount = 0f;
		}
		if (filledSpriteL != null)
		{
			filledSpriteL.fillAmount = 0f;
		}
		if (rollObject != null)
		{
			rollObject.transform.localEulerAngles = Vector3.zero;
		}
		// The needle is searched for and given its dial range only once; later maxAmount changes
		// reach it through UpdateFilledSpriteAndNeedle.
		if (needle == null)
		{
			needle = gameObject.GetComponentInChildren<UI_NeedleAnimator>();
			if (needle != null)
			{
				needle.SetUpDialValues(startingAmount, maxAmount);
			}
		}
		if (barGraph != null)
		{
			// The slider spans startingAmount to maxAmount and starts at its minimum.
			barGraph.minValue = startingAmount;
			barGraph.maxValue = maxAmount;
			barGraph.value = startingAmount;
		}
		if (arrowSprite != null)
		{
			arrowSprite.color = new Color(arrowSprite.color.r, arrowSprite.color.g, arrowSprite.color.b, 0f);
		}
		if (_valueArrowAnim != null)
		{
			_valueArrowAnim.ResetArrow();
		}
		initialized = true;
	}

	public void UpdateData(float currentDataAmount, int maxAmount, Color textColor, float centeredValue = 0f, bool canCenter = false)
	{
		if (!initialized)
		{
			return;
		}
		if (dataAmount != null)
		{
			dataAmount.color = textColor;
			SetValueFontSize(currentDataAmount, canCenter, centeredValue);
			UpdateDisplayValue(currentDataAmount, currentDataAmount, canCenter, centeredValue);
		}
		UpdateBarGraph(currentDataAmount, maxAmount);
		UpdateRollObject(currentDataAmount);
		UpdateFilledSpriteAndNeedle(currentDataAmount, currentDataAmount, maxAmount);
		// Coroutines need an active object, so when inactive only the arrow steps are skipped and
		// text, fills and slider still update.
		if (gameObject.activeInHierarchy)
		{
			if (_valueArrowAnim != null)
			{
				_valueArrowAnim.AnimateArrow(currentDataAmount, Color.white, centeredValue, canCenter);
			}
			StartCoroutine(UpdateArrowSprite(currentDataAmount));
		}
	}

	public void AnimateData(float currentDataAmount, int maxAmount, Color textColor, float centeredValue = 0f, bool canCenter = false)
	{
		if (initialized && gameObject.activeInHierarchy)
		{
			if (_valueArrowAnim != null)
			{
				_valueArrowAnim.AnimateArrow(currentDataAmount, Color.white, centeredValue, canCenter);
			}
			StartCoroutine(AnimateGauge(currentDataAmount, maxAmount, centeredValue, canCenter, textColor));
		}
	}

	private IEnumerator AnimateGauge(float currentDataAmount, int maxAmount, float centeredValue, bool canCenter, Color textColor)
	{
		// The whole animation, including fills, needle and arrow, runs only when the value text is
		// assigned.
		if (dataAmount != null)
		{
			dataAmount.color = textColor;
			// A zero target skips the count-up: it shows CENTER or a bare 0 (no suffix), and fills
			// and arrow are not touched.
			if (currentDataAmount == 0f)
			{
				if (canCenter)
				{
					dataAmount.fontSize = 50;
					dataAmount.text = "CENTER";
					if (degreeLabel != null)
					{
						degreeLabel.gameObject.SetActive(false);
					}
				}
				else
				{
					dataAmount.text = "0";
				}
			}
			else
			{
				float animationTime = 0.5f;
				float countTimer = 0f;
				float currentVal = 0f;
				SetValueFontSize(currentDataAmount, canCenter, centeredValue);
				while (animationTime > countTimer)
				{
					// Linear count-up, e.g. target 40 at countTimer 0.25 gives 20; the clamp stops
					// overshoot on the last frames.
					currentVal = currentDataAmount * (countTimer / animationTime);
					if (Mathf.Abs(currentVal) >= Mathf.Abs(currentDataAmount))
					{
						currentVal = currentDataAmount;
					}
					yield return new WaitForSeconds(Time.deltaTime);
					UpdateDisplayValue(currentDataAmount, currentVal, canCenter, centeredValue);
					UpdateRollObject(currentVal);
					UpdateFilledSpriteAndNeedle(currentDataAmount, currentVal, maxAmount);
					// The timer advances by smoothDeltaTime after each wait, so the loop lasts
					// about 0.5 s of frames.
					countTimer += Time.smoothDeltaTime;
				}
				// The last loop step can stop short of the target, so the exact value is written
				// once more.
				UpdateDisplayValue(currentDataAmount, currentDataAmount, canCenter, centeredValue);
				yield return StartCoroutine(UpdateArrowSprite(currentDataAmount));
			}
		}
	}

	private void SetValueFontSize(float originalDataAmount, bool canCenter, float centeredValue)
	{
		if (canCenter)
		{
			// Strict bounds and the absolute value of centeredValue: with 2, a value of 1.5 shows
			// CENTER but 2 or -2 shows a number.
			if (originalDataAmount > -Mathf.Abs(centeredValue) && originalDataAmount < Mathf.Abs(centeredValue))
			{
				dataAmount.fontSize = 50;
			}
			else
			{
				dataAmount.fontSize = fontStartSize;
			}
		}
		else if (dataAmount.fontSize != fontStartSize)
		{
			dataAmount.fontSize = fontStartSize;
		}
	}

	private void UpdateDisplayValue(float originalDataAmount, float fillDataAmount, bool canCenter, float centeredValue)
	{
		if (canCenter)
		{
			if (originalDataAmount > -Mathf.Abs(centeredValue) && originalDataAmount < Mathf.Abs(centeredValue))
			{
				dataAmount.text = "CENTER";
				if (degreeLabel != null)
				{
					degreeLabel.gameObject.SetActive(false);
				}
			}
			else
			{
				if (degreeLabel != null)
				{
					degreeLabel.gameObject.SetActive(true);
				}
				// Only the magnitude is printed, e.g. -12.6 shows 13 plus the suffix; the sign is
				// shown by the fill side and the arrow.
				dataAmount.text = Mathf.RoundToInt(Mathf.Abs(fillDataAmount)) + specialChar;
			}
		}
		else
		{
			dataAmount.text = Mathf.RoundToInt(Mathf.Abs(fillDataAmount)) + specialChar;
		}
	}

	private void UpdateFilledSpriteAndNeedle(float originalDataAmount, float fillDataAmount, int maxAmount)
	{
		// A zero maxAmount skips the fill to avoid division by zero; fill is abs(value) /
		// maxAmount.
		if (filledSpriteR != null && maxAmount != 0)
		{
			float fillAmount = Mathf.Abs(fillDataAmount) / maxAmount;
			if (filledSpriteL != null)
			{
				// The side comes from the target's sign, the amount from the animated value: -30
				// with max 60 ends with left 0.5 and right 0.
				if (originalDataAmount > 0f)
				{
					filledSpriteR.fillAmount = fillAmount;
					filledSpriteL.fillAmount = 0f;
				}
				else if (originalDataAmount < 0f)
				{
					filledSpriteL.fillAmount = fillAmount;
					filledSpriteR.fillAmount = 0f;
				}
				else
				{
					// A zero value leaves a 0.05 sliver on both sides.
					filledSpriteL.fillAmount = 0.05f;
					filledSpriteR.fillAmount = 0.05f;
				}
			}
			else
			{
				// With a single image, positive values are shown by turning it 180 degrees about
				// Y.
				if (fillAmountShouldFlip)
				{
					if (originalDataAmount > 0f)
					{
						filledSpriteR.transform.localEulerAngles = new Vector3(filledSpriteR.transform.localEulerAngles.x, 180f, filledSpriteR.transform.localEulerAngles.z);
						filledSpriteR.fillAmount = fillAmount;
					}
					else
					{
						filledSpriteR.transform.localEulerAngles = new Vector3(filledSpriteR.transform.localEulerAngles.x, 0f, filledSpriteR.transform.localEulerAngles.z);
						filledSpriteR.fillAmount = fillAmount;
					}
				}
				else
				{
					filledSpriteR.fillAmount = fillAmount;
				}
			}
		}
		if (needle != null)
		{
			// Keeps the needle's start and moves its end when maxAmount changes.
			if (needle.endValue != maxAmount)
			{
				needle.SetUpDialValues(needle.startValue, maxAmount);
			}
			needle.UpdateNeedle(fillDataAmount);
		}
	}

	private void UpdateRollObject(float dataAmount)
	{
		if (rollObject != null)
		{
			// The value is used as degrees, negated, so 15 turns the object -15 degrees about Z.
			rollObject.transform.localEulerAngles = new Vector3(0f, 0f, -dataAmount);
		}
	}

	private void UpdateBarGraph(float dataAmount, int maxAmount)
	{
		if (barGraph != null)
		{
			if (barGraph.maxValue != maxAmount)
			{
				barGraph.maxValue = maxAmount;
			}
			barGraph.value = dataAmount;
		}
	}

	private IEnumerator UpdateArrowSprite(float dataAmount)
	{
		if (arrowSprite != null)
		{
			if (isVerticalArrow)
			{
				// Zero counts as non-positive: vertical arrows turn to 90 or -90 degrees,
				// horizontal ones to 180 or 0.
				arrowSprite.transform.localEulerAngles = new Vector3(0f, 0f, dataAmount > 0f ? 90 : -90);
			}
			else
			{
				arrowSprite.transform.localEulerAngles = new Vector3(0f, 0f, dataAmount > 0f ? 180 : 0);
			}
			yield return new WaitForSeconds(0.5f);
			// After a 0.5 s pause, alpha rises by smoothDeltaTime each frame until it reaches 1, a
			// fade of roughly one second.
			while (arrowSprite.color.a < 1f)
			{
				arrowSprite.color = new Color(arrowSprite.color.r, arrowSprite.color.g, arrowSprite.color.b, arrowSprite.color.a + Time.smoothDeltaTime);
				yield return null;
			}
		}
	}

	public string GetTitle()
	{
		// Returns the text with the colour tags that Initialize wrote.
		return titleText.text;
	}

	public void SetTitle(string val)
	{
		titleText.text = val;
	}
}
