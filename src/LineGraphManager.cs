/*
 * Keeps one cloned chart curve per stored flight, keyed by shot id, plus at most one separate
 * replay curve, all cloned from the template lineGraph under its parent. Initialize must run
 * before CreateLineGraph, DrawLines or DeleteLineFor: it creates the dictionary, fetches the
 * tracer manager and subscribes DeleteLineFor to flight deletions, which OnDestroy undoes.
 * DrawLines hides every keyed curve, then shows either just the replay curve or a window of curves
 * ordered by shot id, with the selected one drawn normally on top and the rest grey.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LineGraphManager : MonoBehaviour
{
	public GraphCurve lineGraph;
	private Dictionary<int, GraphCurve> lineGraphDict;
	/// <summary>
	/// Held apart from lineGraphDict, so DisableAllLines and DeleteLines never touch it; only
	/// ResetReplayCurve destroys it.
	/// </summary>
	private GraphCurve _replayCurve;
	private TracerManager _tracerManager;
	private bool _enableShotSelection;
	/// <summary>
	/// Bounds of the shown window, as indexes into the curve list sorted by shot id; with shot
	/// selection they keep their values between DrawLines calls.
	/// </summary>
	private int _minSelectedShotIdx;
	private int _maxSelectedShotIdx;

	private void OnDestroy()
	{
		CFlightDataStorage.instance.OnFlightWasDeleted -= DeleteLineFor;
	}

	public void Initialize(bool enableShotSelection)
	{
		lineGraphDict = new Dictionary<int, GraphCurve>();
		_tracerManager = CGameManager.instance.UiHolder.TracerManager;
		_enableShotSelection = enableShotSelection;
		CFlightDataStorage.instance.OnFlightWasDeleted += DeleteLineFor;
	}

	public void CreateLineGraph(TFlightData flightData, bool isReplay)
	{
		// A non-replay flight whose shot id already has a curve is skipped, while a replay always
		// builds a fresh curve.
		if (!isReplay && lineGraphDict.ContainsKey(flightData.esnShotId))
		{
			return;
		}
		GraphCurve curve = Object.Instantiate(lineGraph.gameObject, lineGraph.transform.parent).GetComponent<GraphCurve>();
		curve.transform.position = lineGraph.transform.position;
		// A flight whose trajectory is null or empty is drawn from GenerateMissingTrajectory.
		if (flightData.trajectory != null)
		{
			if (flightData.trajectory.Count > 0)
			{
				curve.RenderLine(flightData.trajectory, false);
			}
			else
			{
				curve.RenderLine(TFlightData.GenerateMissingTrajectory(flightData), false);
			}
		}
		else
		{
			curve.RenderLine(TFlightData.GenerateMissingTrajectory(flightData), false);
		}
		if (!isReplay)
		{
			lineGraphDict.Add(flightData.esnShotId, curve);
			curve.gameObject.name = $"Graph_{flightData.esnShotId}";
		}
		else
		{
			// Only one replay curve is kept, so the previous one is destroyed before being
			// replaced.
			if (_replayCurve != null)
			{
				ResetReplayCurve();
			}
			_replayCurve = curve;
			_replayCurve.gameObject.name = "Graph_Replay";
		}
	}

	public void DrawLines(int selectedShot)
	{
		// With no stored curves this returns before the replay check, so a replay curve alone is
		// not shown.
		if (lineGraphDict.Count == 0)
		{
			return;
		}
		DisableAllLines();
		if (_replayCurve != null)
		{
			_replayCurve.RenderLine();
			_replayCurve.gameObject.SetActive(true);
			return;
		}
		int tracersAmount = _tracerManager.TracersAmount;
		if (tracersAmount <= 0)
		{
			return;
		}
		// Sorting by shot id makes index i the i-th smallest id; selectedShot is 1-based, hence
		// the comparison with i + 1 below.
		List<GraphCurve> curves = lineGraphDict.OrderBy(pair => pair.Key).Select(pair => pair.Value).ToList();
		if (_enableShotSelection)
		{
			// The tracer manager writes both bounds through the ref fields.
			_tracerManager.CalulateMinMaxDisplayedTracers(tracersAmount, curves.Count, ref _minSelectedShotIdx, ref _maxSelectedShotIdx);
		}
		else
		{
			// Without selection the newest shots are shown, e.g. 10 curves and 3 tracers give
			// indexes 7 to 9; with more tracers than curves the window starts at 0.
			_maxSelectedShotIdx = curves.Count - 1;
			_minSelectedShotIdx = Mathf.Max(0, curves.Count - tracersAmount);
		}
		for (int i = _minSelectedShotIdx; i <= _maxSelectedShotIdx; i++)
		{
			GraphCurve graphCurve = curves[i];
			if (i == selectedShot - 1)
			{
				if (_replayCurve != null)
				{
					graphCurve = _replayCurve;
				}
				// The selected curve gets a depth past every index, 20 + curves.Count, so it sits
				// apart from the grey ones at 20 + i.
				graphCurve.SetZDepth(20f + curves.Count);
				graphCurve.RenderLine();
			}
			else
			{
				// Grey curves get depth 20 + i, below the selected curve's 20 + curves.Count.
				graphCurve.SetZDepth(20f + i);
				graphCurve.RenderLine(graphCurve.FlightData, Color.gray, false, 1f, 1f, true, 350);
				graphCurve.SetGraphColor(Color.gray, Color.gray, false);
			}
			graphCurve.gameObject.SetActive(true);
		}
	}

	public void ResetReplayCurve()
	{
		if (_replayCurve != null)
		{
			Object.Destroy(_replayCurve.gameObject);
		}
		_replayCurve = null;
	}

	public void DisableAllLines()
	{
		if (lineGraphDict == null)
		{
			return;
		}
		foreach (GraphCurve curve in lineGraphDict.Values)
		{
			curve.gameObject.SetActive(false);
		}
	}

	public void DeleteLineFor(TFlightData flightData)
	{
		if (lineGraphDict.ContainsKey(flightData.esnShotId))
		{
			Object.Destroy(lineGraphDict[flightData.esnShotId].gameObject);
		}
		// Remove is also called when the key is absent, in which case it just returns false.
		lineGraphDict.Remove(flightData.esnShotId);
	}

	public void DeleteLines()
	{
		if (lineGraphDict == null)
		{
			return;
		}
		foreach (GraphCurve curve in lineGraphDict.Values)
		{
			Object.Destroy(curve.gameObject);
		}
		// Cleared after destroying the objects so no entry points at a destroyed curve; the replay
		// curve is left alone.
		lineGraphDict.Clear();
	}
}
