/*
 * Fills one club legend entry from a shot: club name, swing label and flight colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShotHistoryClubGraphView : MonoBehaviour
{
	[SerializeField] private Text _clubName;
	[SerializeField] private Text _swingLength;
	[SerializeField] private Image _clubColor;

	public void UpdateView(TFlightData data)
	{
		_clubName.text = data.clubName;

		var swingType = (SwingTypes) data.swingLength;
		// Full swings get no label. A quarter swing shows only its name in brackets, and the other
		// swing types add " SWING".
		_swingLength.text = swingType == SwingTypes.Full ? "" : string.Format("({0}{1})", swingType.GetSwingTypeString(), swingType == SwingTypes.OneQuarter ? "" : " SWING");

		_clubColor.color = data.flightColor;
	}
}
