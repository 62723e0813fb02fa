/*
 * Holds one time span as a start and an end moment.
 */
using UnityEngine;

public class DataPoint
{
	public System.DateTime Start { get; set; }
	public System.DateTime End { get; set; }
}
