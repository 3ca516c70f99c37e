/*
 * Fills one recyclable row of the daily quest list from a DailyQuest and handles its Play and
 * Claim buttons. SetData sets the texts, icons and progress bar, and it also writes back the
 * quest's state, either ACHIEVED or TRACKING. The reward name and count that SetData stores are
 * the ones GainReward later grants, so a row must be filled before it is claimed. Reset clears
 * those fields when the recycler hands the row out again.
 */
using UnityEngine;
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.ResourceManagement;
using Holoville.HOTween;

public class QuestItem : BMRecycler {

	private QUEST_TYPE questType;

	public TMPro.TextMeshPro title;
	public TMPro.TextMeshPro desc;
	public tk2dSlicedSprite bg;

	public GameObject needs;
	private string needsName;
	public tk2dSprite needsIcon;
	public tk2dSprite rewardIcon;
	public TMPro.TextMeshPro rewardCountText;
	public TMPro.TextMeshPro progressText;
	public tk2dProgress progress;

	public GameObject playingUI;
	public GameObject completedUI;

	private string rewardItemName;
	private int rewardCount;

	private DailyQuest quest;
	public Animator animator;

	public void SetData( QUEST_TYPE qType, DailyQuest _quest, int curLevel ) {
		questType = qType;
		quest = _quest;
		title.text = quest.Title;
		desc.text = quest.Description;

		needsName = quest.NeedsName;
		needsIcon.spriteName = needsName;

		rewardCount = quest.GetCurRewardCount ();
		rewardCountText.text = string.Format ("x{0}", rewardCount);

		rewardItemName = quest.GetCurRewardItemName ();

		// An item the player cannot use yet is swapped for "heart", keeping the same count. For
		// example, at level 10 a hammer reward (unlocked at 14) is both shown and granted as
		// heart.
		if (!CanEarnInCurLevel (curLevel, rewardItemName)) {
			rewardItemName = "heart";
		}

		rewardIcon.spriteName = GetSpriteNameByItemId (rewardItemName);
		// The scale is reset because a recycled row may carry a scale left over from earlier use.
		rewardIcon.scale = Vector3.one;

		// GetProgress is looked up by reflection; a type without it makes getProgress null and Invoke
		// throws.
		var getProgress = quest.GetType().GetMethod("GetProgress");

		// The progress text must have the form "done/total", because the split below parses it.
		progressText.text = (string)getProgress.Invoke(quest, null);

		if (quest.State == PriveLio.Quest.STATE.REWARDED) {
			bg.spriteName = "quest_bg";
			completedUI.SetActive (true);
			playingUI.SetActive (false);
		} else if (quest.State == PriveLio.Quest.STATE.ACHIEVED || quest.IsClear ()) {
			quest.State = PriveLio.Quest.STATE.ACHIEVED;
			bg.spriteName = "quest_bg2";
			completedUI.SetActive (false);
			playingUI.SetActive (true);
			playingUI.transform.Find("PlayBtn").gameObject.SetActive(false);
			playingUI.transform.Find("ClaimBtn").gameObject.SetActive(true);
		} else {
			// Every other state that is not rewarded is written back as TRACKING.
			quest.State = PriveLio.Quest.STATE.TRACKING;
			bg.spriteName = "quest_bg2";
			completedUI.SetActive( false );
			playingUI.SetActive (true);
			playingUI.transform.Find ("PlayBtn").gameObject.SetActive (true);
			playingUI.transform.Find ("ClaimBtn").gameObject.SetActive (false);
		}

		var parts = progressText.text.Split('/');

		// Both halves must be integers or int.Parse throws. "3/5" gives done 3 and total 5.
		int done = int.Parse(parts[0]);
		int total = int.Parse(parts[1]);
		float percent = 0;
		
		// Division happens only when done is positive. "3/5" gives 0.6, so Percent becomes 60.
		// "0/5" stays at 0.
		if(done > 0) { percent = (float)done / (float)total; }
		else { percent = 0.0f; }

		progress.Percent = percent * 100;

	}

	void OnClickPlayBtn() {
		BMSoundHelper.Play ("button_click", false, 1.0f);
		Scene.SendMessage<WorldOverlayHandler>("SetSlide", string.Empty);
		// The ready popup opens 0.15 s after the overlay slide request. Invoke finds the method by
		// its string name, so renaming ShowReadyPopup would silently stop the popup.
		Invoke ("ShowReadyPopup",0.15f);
	}

	void ShowReadyPopup() {
		Scene.SendMessage<WorldMapSceneHandler> ("RobbyAndNextReadyPopupDisplay");
	}

	void GainReward() {
		// Without a billing context nothing is granted and the coin display is not refreshed.
		if(Context.UncleBill == null)
		{
			UnityEngine.Debug.Log("UncleBill is null");
			return;
		}

		// The item granted is the one SetData chose, which may be the "heart" substitute.
		Wallet.Gain(rewardItemName, rewardCount, "earn");
		Wallet.Save();
		
		Scene.SendMessage<WorldOverlayHandler>("SetCurrentCoin");
	}

	void OnClickGet() {
		Debugger.Assert(quest != null, "QuestItem.OnClickGet quest is null");
		BMSoundHelper.Play ("button_click", false, 1.0f);

		// The quest is marked REWARDED before QuestBoss recomputes, so the boss quest sees this
		// claim when it updates.
		quest.State = PriveLio.Quest.STATE.REWARDED;

		bg.spriteName = "quest_bg";
		completedUI.SetActive (true);
		playingUI.SetActive (false);
		GainReward ();
		QuestBoss.Instance.UpdateQuestBoss ();

		Scene.SendMessage<WorldOverlayHandler>("UpdateQuestWarnning");
	}

	void AnimateCheck() {
		playingUI.SetActive (true);
		needs.SetActive (false);
		playingUI.transform.localScale = Vector3.one;
		tk2dSprite sprite = playingUI.GetComponent<tk2dSprite> ();
		sprite.color = new Color (1, 1, 1, 0);

		// HOTween.From plays from the given value back to the current one, so the panel shrinks
		// from 6× to 1× over 0.5 s while the sprite fades in from transparent. The Particle child
		// and the sound start only after the scale tween finishes.
		TweenParms parm = new TweenParms ().Prop ("localScale", Vector3.one*6)
			.Ease (EaseType.EaseInQuart)
			.OnComplete (() => {
				playingUI.transform.Find("Particle").gameObject.SetActive(true);
				BMSoundHelper.Play ("highscore", false, 1.0f);
		});
		 
		HOTween.From (playingUI.transform, 0.5f, parm);

		parm = new TweenParms ().Prop ("color", Color.white)
			.Ease (EaseType.EaseInQuart);
		HOTween.To (sprite, 0.5f, parm);
	}

	string GetSpriteNameByItemId(string id) {
		switch( id ) {
		case "coin":
			return "store_coin2";
		case "rainbow":
			return "item_magic";
		case "extra_move":
			return "icon_ready_move";
		case "bomb_lollipop":
			return "icon_ready_dia";
		case "hammer":
			return "item_hammer";
		case "honey_brush":
			return "item_cross";
		case "change_lollipop":
			return "item_transform";
		case "heart":
			return "store_hart";
		}

		// Any id not listed, including an empty one, falls back to the coin sprite.
		return "store_coin2";
	}

	float GetSpriteScaleByItemId(string id) {
		return 0;
	}

	public override void Reset()
	{
		// The object is reactivated and the quest reference dropped so that a reused row shows
		// nothing stale until SetData fills it again.
		gameObject.SetActive(true);
		needsName = string.Empty;
		rewardItemName = string.Empty;
		rewardCount = 0;
		questType = QUEST_TYPE.NORMAL;
		quest = null;
	}

	bool CanEarnInCurLevel(int curLevel, string rewardId) {
		// Thresholds are inclusive: extra_move is allowed at level 12 but not at 11. Ids not
		// listed, such as coin and heart, are always allowed.
		switch (rewardId) {
		case "rainbow":
			if( curLevel >= 31 ) { return true; } return false;
		case "bomb_lollipop":
			if( curLevel >= 26 ) { return true; } return false;
		case "change_lollipop":
			if( curLevel >= 22 ) { return true; } return false;
		case "honey_brush":
			if( curLevel >= 18 ) { return true; } return false;
		case "hammer":
			if( curLevel >= 14 ) { return true; } return false;
		case "extra_move":
			if( curLevel >= 12 ) { return true; } return false;
		default:
			return true;
		}
	}
}
