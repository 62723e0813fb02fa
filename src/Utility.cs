/*
 * Logs an error and pauses the editor when the condition is false.
 */
using UnityEngine;

public class Utility
{
	public static void Assert(bool condition)
	{
        if (false == condition)
        {
            Debug.LogError("Assert fail.");
            Debug.Break();
        }
	}
}
