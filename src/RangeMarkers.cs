/*
 * Places fourteen distance markers along both sides of a driving pin, seven per side, and moves
 * them again whenever the shared units converter reports a change. Enabling subscribes to the
 * converter, copies the sideways offset and lays the markers out once; disabling unsubscribes.
 * Each label distance counts as meters in metric mode and as yards otherwise, while the sideways
 * offset stays in scene units either way.
 */
using UnityEngine;

public class RangeMarkers : MonoBehaviour
{
	public GameObject drivingPin;
	
	public GameObject marker50L;
	public GameObject marker100L;
	public GameObject marker150L;
	public GameObject marker200L;
	public GameObject marker250L;
	public GameObject marker300L;
	public GameObject marker350L;

	public GameObject marker50R;
	public GameObject marker100R;
	public GameObject marker150R;
	public GameObject marker200R;
	public GameObject marker250R;
	public GameObject marker300R;
	public GameObject marker350R;

	public int metersFromCenterLine = 15;
	private const float METER_TO_YARD = 1.09361f;
	private const float YARD_TO_METER = 0.9144f;
	/// <summary>
	/// Copied from metersFromCenterLine only in OnEnable, so edits made while the component is
	/// enabled apply only after it is next enabled.
	/// </summary>
	private float tempMetersFromCenterLine;

	private void OnEnable()
	{
		UnitsConverter.Instance.OnUnitsChanged += OnDistanceUnitsChanged;
		tempMetersFromCenterLine = metersFromCenterLine;
		// Runs the layout once so the markers are placed before any units change arrives.
		OnDistanceUnitsChanged();
	}

	private void OnDisable()
	{
		// Without this the converter would keep calling back into this component after it is
		// disabled.
		UnitsConverter.Instance.OnUnitsChanged -= OnDistanceUnitsChanged;
	}

	private void OnDistanceUnitsChanged()
	{
		// Left markers go to negative x and right ones to positive x; every left marker takes
		// marker50L's current height and every right marker takes marker50R's, so the 50 markers
		// set each row's height.
		marker50L.transform.position = new Vector3(drivingPin.transform.position.x - tempMetersFromCenterLine, marker50L.transform.position.y, drivingPin.transform.position.z + GetDistance(50));
		marker100L.transform.position = new Vector3(drivingPin.transform.position.x - tempMetersFromCenterLine, marker50L.transform.position.y, drivingPin.transform.position.z + GetDistance(100));
		marker150L.transform.position = new Vector3(drivingPin.transform.position.x - tempMetersFromCenterLine, marker50L.transform.position.y, drivingPin.transform.position.z + GetDistance(150));
		marker200L.transform.position = new Vector3(drivingPin.transform.position.x - tempMetersFromCenterLine, marker50L.transform.position.y, drivingPin.transform.position.z + GetDistance(200));
		marker250L.transform.position = new Vector3(drivingPin.transform.position.x - tempMetersFromCenterLine, marker50L.transform.position.y, drivingPin.transform.position.z + GetDistance(250));
		marker300L.transform.position = new Vector3(drivingPin.transform.position.x - tempMetersFromCenterLine, marker50L.transform.position.y, drivingPin.transform.position.z + GetDistance(300));
		marker350L.transform.position = new Vector3(drivingPin.transform.position.x - tempMetersFromCenterLine, marker50L.transform.position.y, drivingPin.transform.position.z + GetDistance(350));

		marker50R.transform.position = new Vector3(drivingPin.transform.position.x + tempMetersFromCenterLine, marker50R.transform.position.y, drivingPin.transform.position.z + GetDistance(50));
		marker100R.transform.position = new Vector3(drivingPin.transform.position.x + tempMetersFromCenterLine, marker50R.transform.position.y, drivingPin.transform.position.z + GetDistance(100));
		marker150R.transform.position = new Vector3(drivingPin.transform.position.x + tempMetersFromCenterLine, marker50R.transform.position.y, drivingPin.transform.position.z + GetDistance(150));
		marker200R.transform.position = new Vector3(drivingPin.transform.position.x + tempMetersFromCenterLine, marker50R.transform.position.y, drivingPin.transform.position.z + GetDistance(200));
		marker250R.transform.position = new Vector3(drivingPin.transform.position.x + tempMetersFromCenterLine, marker50R.transform.position.y, drivingPin.transform.position.z + GetDistance(250));
		marker300R.transform.position = new Vector3(drivingPin.transform.position.x + tempMetersFromCenterLine, marker50R.transform.position.y, drivingPin.transform.position.z + GetDistance(300));
		marker350R.transform.position = new Vector3(drivingPin.transform.position.x + tempMetersFromCenterLine, marker50R.transform.position.y, drivingPin.transform.position.z + GetDistance(350));
	}

	/// <summary>
	/// Turns a label distance into a z offset: metric mode keeps it as it is, otherwise yards
	/// become meters, so label 100 with the pin at z 10 lands at z 101.44.
	/// </summary>
	private float GetDistance(float distanceInMeters)
	{
		return UnitsConverter.Instance.IsMetricsEnabled ? distanceInMeters : distanceInMeters * YARD_TO_METER;
	}
}
