using UnityEngine;

/// <summary>
/// The game's analytics helper. No analytics service is here: an event is written to the log.
/// </summary>
public static class DWATTHelper
{
	public static void logEvent(string eventName, string value)
	{
		Debug.Log("analytics: " + eventName + " " + value);
	}
}
