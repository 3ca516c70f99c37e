using UnityEngine;

public class RefreshTimer : MonoBehaviour {

	public TMPro.TextMeshPro refreshTime;

	// Update is called once per frame
	void Update () {
		// Each frame it shows only the Hours, Minutes and Seconds parts of the remaining time, as
		// two-digit hh:mm:ss.
		System.TimeSpan remainTime = DailyQuestManager.RemainTime;
		refreshTime.text = string.Format ("{0:D2}:{1:D2}:{2:D2}", 
			remainTime.Hours, remainTime.Minutes, remainTime.Seconds);
	}
}
