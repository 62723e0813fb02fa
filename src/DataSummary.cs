/*
 * Pairs a float time value with an integer count.
 */
using UnityEngine;

class DataSummary
{
	public float Time { get; set; }
	public int Count { get; set; }
}
