/*
 * Keeps one boss-quest state saved in PlayerPrefs and shows the panel that matches it.
 * UpdateQuestBoss runs UpdateState before UpdateCurUI, so the panel shown always reflects the
 * newly derived state. Once the state is REWARDED it stays that way: UpdateState leaves it alone,
 * and OnClickGet is the one place here that sets it.
 */
using UnityEngine;
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.ResourceManagement;

public class QuestBoss : SingletonMonoBehaviour<QuestBoss> {
	public GameObject playingUI;
	public GameObject achievedUI;
	public GameObject completedUI;
	public GameObject ClaimBtn;

	string Key = "QUEST_BOSS";
	public PriveLio.Quest.STATE State {
		get {
			// When the key has never been saved, GetInt returns 0, which is cast to whichever
			// STATE member has value 0.
			return (PriveLio.Quest.STATE)PlayerPrefs.GetInt (Key, 0);
		} set {
			PlayerPrefs.SetInt (Key, (int)value);
			// Every assignment is written to disk straight away, so the state survives a restart
			// even if no other save happens.
			PlayerPrefs.Save();
		}
	}

	public void UpdateQuestBoss() {
		UpdateState ();
		UpdateCurUI ();
	}

	public void UpdateCurUI() {
		// All three panels are hidden first so that exactly one is left active.
		playingUI.SetActive (false);
		achievedUI.SetActive (false);
		completedUI.SetActive (false);
		if (State == PriveLio.Quest.STATE.TRACKING) {
			playingUI.SetActive (true);
			return;
		}
		if (State == PriveLio.Quest.STATE.ACHIEVED) {
			achievedUI.SetActive (true);
			return;
		}
		// Any state other than TRACKING or ACHIEVED, such as REWARDED, shows the completed panel.
		completedUI.SetActive (true);
	}

	public void UpdateState() {
		if (State == PriveLio.Quest.STATE.REWARDED) {
			return;
		}
		int count = DailyQuestManager.RewardedCount;
		
		// Only a count of exactly 3 counts as achieved: a count of 3 gives ACHIEVED, while 2 or 4
		// gives TRACKING.
		if (count == 3) {
			State = PriveLio.Quest.STATE.ACHIEVED;
			return;
		}
		State = PriveLio.Quest.STATE.TRACKING;
	}

	void OnClickGet() {
		BMSoundHelper.Play ("button_click", false, 1.0f);
		// REWARDED is set before the refresh so that UpdateState returns early and the completed
		// panel is shown.
		State = PriveLio.Quest.STATE.REWARDED;
		UpdateQuestBoss ();
		Scene.QueuePopup ("QuestBossRewardPopup");
	}
}
