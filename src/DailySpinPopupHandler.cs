using UnityEngine;

/// <summary>
/// The daily spin popup's handler. The world map reads and sets its alarm: the spin is ready again
/// and the warning mark shows on the spin button.
/// </summary>
public class DailySpinPopupHandler : MonoBehaviour
{
	public static bool isAlarm;
}
