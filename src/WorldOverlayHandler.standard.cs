/*
 * Drives the world map overlay. On entry it reads the cleared level, and that number decides which
 * daily spin, quest and sale elements appear. On exit it removes the wallet callback and stops the
 * daily timers. The coin label follows wallet changes through the item callback. A paging scroll
 * list switches among the shop, main and daily quest pages, and the bottom tab bar follows the
 * page. Sale offers keep their windows in PlayerPrefs as yyyyMMddHHmmss strings; each IsRemain
 * check may open or renew a window, and one-second coroutines count down until they hide the
 * button. Session flags on Director let each sale popup show once.
 */
using PriveLio;
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;
using Data;

/// <summary>
/// Acts as an overlay with enter and leave hooks, as a scroll page owner and as a handler. All UI
/// references are public or serialized fields set in the scene, and Awake passes the component to
/// Director.InspectPublicField.
/// </summary>
public class WorldOverlayHandler : MonoBehaviour, IUIOverlay, IScrollPage, IHandlerBase
{
	public Camera cam;

	[SerializeField]
	private GameObject curtain;
	public TextMeshPro coinCount;
	public GameObject dailySpin;
	public GameObject notiDailySpin;
	/// <summary>
	/// Chooses between the two daily spin branches in ActivateDailySpin. This code only reads it,
	/// so its value comes from the inspector or another component.
	/// </summary>
	public bool didGetFirstReward;
	public GameObject dailySpinAD;
	public GameObject dailySpinTurnOn;
	public GameObject dailySpinTurnOff;
	public GameObject dailySpinWarnning;
	public GameObject btnMilestone;
	public GameObject customCurtain;
	public TextMeshPro nextDailySpinTime;
	public GameObject notiDailyBonus;

	public Shader grayColorShader;
	public Shader blendVertexColorShader;

	/// <summary>
	/// Static, so it holds across instances. It is reset to false on each entry to the overlay.
	/// </summary>
	public static bool isWatchedAd = false;

	private int rewardIndex;
	private bool openedLobby;
	private bool isAnimating;

	private Vector3 orgCoinPos;
	private Vector3 orgFirePos;
	private Vector3 orgBadgePos;
	
	private TYPE type;

	/// <summary>
	/// Parallel to itemids: entry i of each array names the same reward. Both hold seven entries,
	/// and "spin" appears at index 0 and index 3.
	/// </summary>
	private string[] itemSpriteNames = {
		"item_spin", "item_cross", "item_spreader_h", "item_spin", "item_magic", "item_shovel", "icon_goldspin",
	};
	private string[] itemids = {
		"spin", "honey_brush", "honey_stick", "spin", "magic_wand", "mystic_powder", "goldspin",
	};

	private bool isFirstClickMilestone = true;

	/// <summary>
	/// Static result of the latest rewarded video started by OnClickAdButton: true only when that
	/// video reported success.
	/// </summary>
	public static bool isDoubleReward = false;

	public void DoDataExchange() { }

	public void OnEnterUIOveray( object param)
	{
		// Must run first, because the daily spin, quest and sale steps below all branch on this
		// level index.
		Director.currentPlayedLevelIndex = DataContainer<Data.Root>.Data.gameData.record.CurrentClearLevel;

		// item 이벤트 등록
		Wallet.itemChangedCallback += OnChangedItem;
		
		UpdateCoinCountInfo();
		ActivateDailySpin();
		isAnimating = false;
		isWatchedAd = false;

		// Quest 패널
		Debug.Log ("Director.currentPlayedLevelIndex ;" + Director.currentPlayedLevelIndex);
		// Shows the quest placeholder below level 20. UpdateQuestItem fills real quests only above
		// 19, so the two conditions split at the same point.
		if (Director.currentPlayedLevelIndex < 20) {
			questReadyForm.SetActive (true);
		} else {
			questReadyForm.SetActive (false);
		}

		// Refreshes the quest data before the item list and the achieved-count badge are built
		// from it.
		DailyQuestManager.Instance.RefreshDailyQuest ();
		UpdateQuestItem ();
		UpdateQuestWarnning ();
		SetContent ();


		// Sale
		if(Director.currentPlayedLevelIndex > 18) {
			SetSaleButton ();

			// The starter popup opens only with the button that SetSaleButton has just shown for an
			// open window. Showing it also marks the coin and special offer popups as seen, so only
			// one sale popup appears in this session.
			if (IsAvailableStarterPack () && StarterPackButton.activeSelf && !Director.VisStarterPackPopup) {
				if (GetStarterBgType () == "BG_TYPE_2") {
					Scene.ShowPopup ("StarterPackBPopup");
				} else {
					Scene.ShowPopup ("StarterPackPopup");
				}
				Director.VisStarterPackPopup = true;
				Director.VisCoinPackPopup = true;
				Director.VisSpecialOfferPackPopup = true;
			}
		}

		// Any non-null argument sends the list to the main page; the value itself is never read.
		if (param != null) {
			SetSlide ("BtnMain");
		}
	}

	public void OnLeaveUIOveray()
	{
		// item 이벤트 해제
		Wallet.itemChangedCallback -= OnChangedItem;

		// Stopping by name works here because both timers are started by name. The sale countdown
		// coroutines are not stopped at this point.
		StopCoroutine("CoDailySpinTimer");
		StopCoroutine("CoDailyBonusTimer");
	}

	#region Unity Methods

	void Awake()
	{
		Director.InspectPublicField(this);
	}

	void Update ()
	{
	}

	#endregion

	#region Event Handling

	/// <summary>
	/// Returns true when the daily ad was already marked as viewed, or when RewardAd reports no
	/// interstitial reward for "DailySpinPopup". It returns false only when the ad is unviewed and
	/// that reward is available.
	/// </summary>
	bool isDailyRewardSpinADView () {
		bool DailyAD = false;
		if(!Director.isViewDailyAD){			
			if(RewardAd.IsAdInterstitialReward("DailySpinPopup")){
				DailyAD = false;
			}else
				DailyAD = true;
		}else
			DailyAD = true;
		return DailyAD;
	}

	public void ActivateDailySpin()
	{
		// On the platform's first run all three daily spin elements are hidden, whatever the
		// level.
		if(PriveLio.Context.BMPlatform.isFirstRun){
			notiDailySpin.SetActive (false);
			dailySpin.SetActive (false);
			dailySpinAD.SetActive (false);
			return;
		}

		// Below level 14 only the notice is shown. From level 14 on, the notice is hidden and
		// either the normal spin or the ad spin button is shown.
		if (Director.currentPlayedLevelIndex < 14) {
			notiDailySpin.SetActive (true);
			dailySpin.SetActive (false);
			dailySpinAD.SetActive(false);
		} else {
			notiDailySpin.SetActive (false);
			// Inside this branch didGetFirstReward is false, so the nested check always takes its
			// else path and clears isViewDailyAD.
			if(!didGetFirstReward){
				dailySpinAD.SetActive (false);
				dailySpin.SetActive (true);
				if (didGetFirstReward) {
					Director.isViewDailyAD = true;
				} else {
					Director.isViewDailyAD = false;
				}
			} else {
				// When no viewed ad is recorded and the reward ad is available, the ad button
				// replaces the spin. Otherwise the plain spin shows and the ad is recorded as
				// viewed.
				if(!isDailyRewardSpinADView()){
					dailySpinAD.SetActive(true);
					dailySpin.SetActive(false);
				}else{
					dailySpinAD.SetActive(false);
					dailySpin.SetActive (true);
					Director.isViewDailyAD = true;
				}
			}

			SetRewardTime ();
		}
	}

	private void SetDailySpin()
	{
		if (DataContainer<Root>.Data.themes [0].episodes[1].levels [1].Opened) {
			if (Director.verScore <= 114) {
				dailySpin.SetActive(false);
				SetRewardTime ();
			}else
				dailySpin.SetActive(false);			
		} else {
			dailySpin.SetActive(false);
		}
	}

	private void SetRewardTime()
	{
		DateTime rewardTime = new DateTime ();
		// If the stored string is missing or fails to parse, TryParse leaves DateTime.MinValue.
		// That is earlier than now, so the spin shows as ready.
		DateTime.TryParse(PlayerPrefs.GetString("dailyRewardDate"), out rewardTime);
		if (rewardTime < DateTime.Now) {
			dailySpinWarnning.SetActive(DailySpinPopupHandler.isAlarm);
			dailySpinTurnOn.SetActive (true);
			dailySpinTurnOff.SetActive (false);
		} else {
			dailySpinTurnOn.SetActive (false);
			dailySpinTurnOff.SetActive (true);
			// Stopping first keeps a single countdown running when this is called again, for
			// example after the spin popup closes.
			StopCoroutine ("CoDailySpinTimer");
			StartCoroutine ("CoDailySpinTimer");
		}
	}

	private IEnumerator CoDailySpinTimer () {
		DateTime rewardTime = default(DateTime);
		DateTime.TryParse(PlayerPrefs.GetString("dailyRewardDate"), out rewardTime);
		TimeSpan remain = rewardTime - DateTime.Now;

		// Only the hours, minutes and seconds parts are checked. Once all three reach zero or go
		// negative, the loop ends and the spin is switched back on with its warning. For example,
		// 01:00:05 left ticks down to 00:00:00.
		while (remain.Seconds > 0 || remain.Minutes > 0 || remain.Hours > 0) {
			remain = rewardTime - DateTime.Now;
			nextDailySpinTime.text = string.Format ("{0:D2}:{1:D2}:{2:D2}", remain.Hours, remain.Minutes, remain.Seconds);
			yield return new WaitForSeconds (1f);
		}
		// Sets the shared alarm flag, which SetRewardTime later copies to the warning icon.
		DailySpinPopupHandler.isAlarm = true;
		dailySpinWarnning.SetActive(true);
		dailySpinTurnOn.SetActive (true);
		dailySpinTurnOff.SetActive (false);
	}

	private void OnChangedItem (InventoryItem item, int count)
	{
		// The coin text is refreshed only while a popup is open and that popup is not one of the
		// six listed below.
		if (Scene.CurrentPopup() == null)
			return;
		
		switch (Scene.CurrentPopup().name) {
			case "DailySpinPopup": return;
			case "All3StarPopup": return;
			case "RewardAll3StarPopup": return;
			case "QuestBossRewardPopup": return;
			case "StarBoxPopup": return;
			case "LevelBoxPopup": return;
		}
		
		UpdateCoinCountInfo();
	}

	public void SetCurrentCoin()
	{
		int value = Wallet.GetItemCount("coin");
		// Animates the label toward the wallet's coin count, whereas UpdateCoinCountInfo sets the
		// text at once.
		coinCount.IncreaseNumberWithAnimation(value);
	}

	private void UpdateCoinCountInfo()
	{
		int count = Wallet.GetItemCount("coin");

		if (Director.TempGetCoinAfterGame < 0)
			coinCount.text = string.Format("{0:#,###0}", count);
		else
			coinCount.text = string.Format("{0:#,###0}", count);
	}

	private void UpdateStarInfo()
	{
	}

	#endregion
	
	#region UI Event Handling

	private void OnEscape()
	{
		BMSoundHelper.Play("button_click");
		// Back first closes the lobby state, with its curtain and animation flag, and reapplies
		// the spin state. When the lobby is not open it queues the quit popup.
		if (openedLobby == true) {
			isAnimating = false;
			customCurtain.SetActive (false);
			openedLobby = false;
			SetDailySpin ();
		} else {
			Scene.QueuePopup("QuitPopup");
		}
	}

	public void OnUpdatePage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex)
	{
	}
	#endregion

	#region Quest

	public Transform dailyQuestItemRoot;
	public GameObject questReadyForm;
	public GameObject questWarnning;
	public TextMeshPro questWarnningCount;

	void UpdateQuestWarnning() {
		int count = DailyQuestManager.AchievedCount;

		if (count == 0) {
			questWarnning.SetActive (false);
		} else {
			questWarnning.SetActive (true);
			questWarnningCount.text = string.Format ("{0}", count);
		}
	}

	void UpdateQuestItem() {
		// Daily Quest
		if (Director.currentPlayedLevelIndex > 19) {
			// Iterates over a copy, so changes to DailyQuestManager.DailyQuests made while items
			// are built do not affect this loop.
			var dailyQuestList = new List<DailyQuest> (DailyQuestManager.DailyQuests);

			float posX = 1.5f;
			float posY = 0.0f;
			int itemCount = 0;
			int index = 0;
			int slotIndex = 0;

			foreach (var quest in dailyQuestList) {
				var item = BMPool.GetItem<QuestItem> ("QuestItem", dailyQuestItemRoot);
				// Each quest goes 3.5 units below the one before. The third quest (index 2) lands
				// at (1.5, -7.0, -3.0).
				item.transform.localPosition = new Vector3 (posX, posY - (index++ * 3.5f), -3.0f);
				item.Reset ();
				item.SetData (QUEST_TYPE.NORMAL, quest, Director.currentPlayedLevelIndex);
			}

			// Updates the quest boss after the quest items so both use the same refreshed quest
			// data.
			SingletonMonoBehaviour<QuestBoss>.Instance.UpdateQuestBoss ();
		}
	}
	#endregion

	#region SlidePage

	public tk2dUIScrollPage mainlist;
	public BottomSlideTap BottomSlideButton;
	int beforePageIdx;
	float orthographicWidth;
	public GameObject contentMain;
	public GameObject contentShop;

	private void SetContent()
	{
		Vector3 pos = contentMain.transform.localPosition;
		// Puts the main content at a fixed height and then shows page 1. Page 0 is the shop and
		// page 2 is daily quests.
		pos.y = -3.67f;
		contentMain.transform.localPosition = pos;
		mainlist.ChangePage (1, false, 0.5f);
	}

	public void OnClickSlide(tk2dUIItem item){
		SetSlide (item.name);
	}

	public void SetSlide(string status){
		float a = 0.0f;
		// Button names map to pages; any other name falls back to the main page. "MoreOffer" opens
		// the shop page and also calls the store's lives button handler.
		switch (status) {
		case "BtnShop":
			mainlist.ChangePage (0, false, 0.5f);
			break;
		case "BtnMain":
			mainlist.ChangePage (1, false, 0.5f);
			break;
		case "BtnDailyQuest":
			mainlist.ChangePage (2, false, 0.5f);
			break;
		case "MoreOffer":
			mainlist.ChangePage (0, false, 0.5f);
			contentShop.GetComponent<StoreHandler> ().OnClickLivesBtn ();
			break;
		default:
			mainlist.ChangePage (1, false, 0.5f);
			break;
		}
	}

	public void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex)
	{
		string btn = "BtnMain";
		// Maps the page back to a tab name for the bottom bar. Any index other than 1 or 2 counts
		// as the shop, which is told it was entered.
		if (pageIndex == 1) {
			btn = "BtnMain";
		} else if (pageIndex == 2) {
			btn = "BtnDailyQuest";
		} else {
			btn = "BtnShop";
			contentShop.GetComponent<StoreHandler> ().OnEnterPage ();
		}
		this.beforePageIdx = pageIndex;
		BottomSlideButton.SlideHover (btn);
	}

	#endregion

	#region 상점 + 메뉴

	void OnClickHeartStore()
	{
		BMSoundHelper.Play("button_click");

		Scene.ShowPopup("HeartRefillPopup");
	}

	void OnClickCoinStore()
	{
		BMSoundHelper.Play("button_click");
	}

	void OnClickSetting(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");

		// While the map is moving or an animation runs, the click is dropped. Here the click sound
		// plays before that check, so a dropped click still makes a sound.
		if (WorldMapSceneHandler.isMove) {
			return;
		}

		if (isAnimating)
			return;

		Scene.ShowPopup("SettingPopup");
	}

	void OnClickGoToLastLevel(tk2dUIItem item)
	{
		if (WorldMapSceneHandler.isMove) {
			return;
		}

		if (isAnimating)
			return;

		BMSoundHelper.Play("button_click");
		Scene.SendMessage<WorldMapSceneHandler>("GoToLastLevel");
	}

	void OnClickGameService(tk2dUIItem item)
	{
		if (WorldMapSceneHandler.isMove) {
			return;
		}

		if (isAnimating)
			return;

		BMSoundHelper.Play("button_click");
		Scene.ShowPopup("GameServicePopup");
	}

	public void ShowDailySpinPopup(bool isGoldSpin = false) {
		// The argument is overwritten, so the popup always gets false. When it closes, the
		// callback animates the coin label and reapplies the spin timer state.
		isGoldSpin = false;
		Scene.ShowPopup("DailySpinPopup", isGoldSpin, result => {
			// 팝업 닫히고 코인 카운트 갱신
			SetCurrentCoin();
			SetRewardTime();
		});
	}
	
	void OnClickDailySpin(tk2dUIItem item)
	{
		if (WorldMapSceneHandler.isMove) {
			return;
		}

		if (isAnimating)
			return;

		BMSoundHelper.Play("button_click");

		ShowDailySpinPopup();
	}

	public void OnClickAdButton(tk2dUIItem item){
		// The callback overwrites the static flag with the outcome of this video, so a failed
		// video clears a success from earlier.
		RewardAd.ShowVideoAds ("DailyRewardPopup", (isSuccess) => {
			if (isSuccess) {
				isDoubleReward = true;
			} else {
				isDoubleReward = false;
			}
		});
	}

	void OnClickRevive(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");

		// Costs 15 coins; with fewer the store opens. With 20 coins, the bonus date is set to
		// today, the wallet drops to 5, and the label animates to 5.
		if (Wallet.GetItemCount("coin") < 15) {
			Scene.ShowPopup ("StorePopup");
		} else {
			PlayerPrefs.SetString("dailyBonusDate", DateTime.Today.ToString("yyyy/MM/dd"));
			PlayerPrefs.Save();
			
			Wallet.Use("coin", 15);
			Wallet.Save();
			
			SetCurrentCoin();
		}
	}
	#endregion

	#region StarterPack

	string GetStarterBgType(){
		// The first call stores BG_TYPE_1, so later reads and IsRemainStarterPackButton find a
		// saved type.
		string StarterBgType = PlayerPrefs.GetString ("StarterPackBG", "NONE");
		if (StarterBgType == "NONE") {
			StarterBgType = "BG_TYPE_1";
			PlayerPrefs.SetString ("StarterPackBG", StarterBgType);
			PlayerPrefs.Save ();
		}
		return StarterBgType;
	}

	private IEnumerator StarterPackTimer()
	{
		string formatString = "yyyyMMddHHmmss";
		string dateString = PlayerPrefs.GetString("StarterPackEndTime", "NONE");
		if (dateString == "NONE") {
			// A missing end time falls back to three days from now for display only; nothing is
			// stored here.
			dateString = DateTime.Now.AddDays(3).ToString("yyyyMMddHHmmss");
		}
		DateTime SaleEndTime = DateTime.ParseExact(dateString, formatString, null);

		TimeSpan remainTime = SaleEndTime - DateTime.Now;

		// Hours are shown as Hours + Days*24, e.g. 2 days 5 hours shows "53:..".
		while (remainTime.Days > 0 || remainTime.Seconds > 0 || remainTime.Minutes > 0 || remainTime.Hours > 0)
		{
			remainTime = SaleEndTime - DateTime.Now;
			StarterPackTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainTime.Hours + (remainTime.Days * 24), remainTime.Minutes, remainTime.Seconds);
			yield return new WaitForSeconds(1f);
		}
		// Runs when no day, hour, minute or second remains; then the button hides itself.
		StarterPackTime.text = string.Format("00:00:00:00");
		StarterPackButton.SetActive(false);
	}

	public GameObject StarterPackButton;

	private void SetStarterPackButton() {
		// 스타터 패키지 셋팅
		if (IsRemainStarterPackButton () && IsAvailableStarterPack ()) {
			StarterPackButton.SetActive (true);
			CoinsSaleButton.SetActive (false);
			StopCoroutine ("StarterPackTimer");
			StartCoroutine ("StarterPackTimer");
		} else {
			StarterPackButton.SetActive (false);
		}
	}

	private void ShowStarterPackPopup() {
		// Uses the same checks as SetStarterPackButton but opens the popup that matches the stored
		// background type instead of starting the timer.
		if (IsRemainStarterPackButton () && IsAvailableStarterPack ()) {
			StarterPackButton.SetActive (true);
			CoinsSaleButton.SetActive (false);
			if (GetStarterBgType () == "BG_TYPE_2") {
				Scene.ShowPopup ("StarterPackBPopup");
			} else {
				Scene.ShowPopup ("StarterPackPopup");
			}
		}
	}

	bool IsRemainStarterPackButton() {
		DateTime dtBase = new DateTime(2018, 8, 13, 0, 0, 0);
		string StarterPackEndTimeString = PlayerPrefs.GetString ("StarterPackEndTime", "NONE");
		string formatString = "yyyyMMddHHmmss";

		// The first check opens a three-day window and stores a default background type.
		if (StarterPackEndTimeString == "NONE") {
			StarterPackEndTimeString = DateTime.Now.AddDays (3).ToString ("yyyyMMddHHmmss");
			PlayerPrefs.SetString ("StarterPackEndTime", StarterPackEndTimeString);
			PlayerPrefs.Save ();

			string StarterBgType = PlayerPrefs.GetString ("StarterPackBG", "NONE");
			if (StarterBgType == "NONE") {
				StarterBgType = "BG_TYPE_1";
				PlayerPrefs.SetString ("StarterPackBG", StarterBgType);
				PlayerPrefs.Save ();
			}
		} else {
		}

		DateTime SaleEndTime = DateTime.ParseExact(StarterPackEndTimeString, formatString, null);
		TimeSpan remainTime = SaleEndTime - DateTime.Now;

		Debug.Log ("remainTime.TotalDays:" + remainTime.TotalDays);

		// A window is active while its end is ahead. After it ends the method returns false for
		// under three days; after that a new three-day window opens. Example: end on day 10 gives
		// false on day 12 (-2 days). On day 13 (-3 days) a window to day 16 opens.
		if (remainTime.TotalSeconds > 0) {
			return true;
		} else {
			if (remainTime.TotalDays <= -3) {
				StarterPackEndTimeString = DateTime.Now.AddDays (3).ToString ("yyyyMMddHHmmss");
				PlayerPrefs.SetString ("StarterPackEndTime", StarterPackEndTimeString);
				// Stores the new window's start as the popup seen time, which
				// IsAvailableStarterPack measures its three days from.
				PlayerPrefs.SetString ("StarterPackPopupSawTime", DateTime.Now.ToString ("yyyyMMddHHmmss"));

				string StarterBgType = PlayerPrefs.GetString ("StarterPackBG", "NONE");
				if (StarterBgType == "NONE") {
					StarterBgType = "BG_TYPE_1";
					PlayerPrefs.SetString ("StarterPackBG", StarterBgType);
				} else {
					// Each renewal switches the background between BG_TYPE_1 and BG_TYPE_2, so the
					// popup design alternates between windows.
					if (StarterBgType == "BG_TYPE_1") {
						StarterBgType = "BG_TYPE_2";
					} else {
						StarterBgType = "BG_TYPE_1";
					}
					PlayerPrefs.SetString ("StarterPackBG", StarterBgType);
				}
				PlayerPrefs.Save ();

				return true;
			} else {
				return false;
			}
		}
	}

	bool IsAvailableStarterPack() {
		bool result = false;
		string formatString = "yyyyMMddHHmmss";
		string getLastPopupShowTimeString = PlayerPrefs.GetString("StarterPackPopupSawTime", "NONE");
		int starterPackBuyCount = PlayerPrefs.GetInt("StarterPackBuyCount", 0);

		int HideDay = 3;

		// Any purchase removes the starter pack for good, whatever the window state.
		if (starterPackBuyCount >= 1) {
			return false;
		}

		if (getLastPopupShowTimeString == "NONE") {
			result = true;
		} else {
			DateTime EndTime = DateTime.ParseExact(getLastPopupShowTimeString, formatString, null);

			// True while fewer than three days have passed since the seen time. With no seen time
			// stored, the pack stays available.
			if ((DateTime.Now - EndTime).TotalDays < HideDay) {
				result = true;
			} else {
				result = false;
			}
		}

		return result;
	}

	private void SetSpecialBundleButton() {
		// The bundle button shows and its countdown restarts when the bundle window is open. It
		// has no automatic popup here.
		if (IsRemainSpeicalBundleButton ()) {
			SpeicalBundlePackButton.SetActive (true);
			StopCoroutine ("SpeicalBundleSaleTimer");
			StartCoroutine ("SpeicalBundleSaleTimer");
		} else {
			SpeicalBundlePackButton.SetActive (false);
		}
	}

	private IEnumerator SpeicalBundleSaleTimer()
	{
		string formatString = "yyyyMMddHHmmss";
		string dateString = PlayerPrefs.GetString("SpeicalBundleEndTime", "NONE");
		if (dateString == "NONE") {
			dateString = DateTime.Now.AddDays(3).ToString("yyyyMMddHHmmss");
		}
		DateTime SaleEndTime = DateTime.ParseExact(dateString, formatString, null);

		TimeSpan remainTime = SaleEndTime - DateTime.Now;

		// Same countdown as the starter pack: hours include whole days, and the button hides when
		// time runs out.
		while (remainTime.Days > 0 || remainTime.Seconds > 0 || remainTime.Minutes > 0 || remainTime.Hours > 0)
		{
			remainTime = SaleEndTime - DateTime.Now;
			SpeicalBundlePackTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainTime.Hours + (remainTime.Days * 24), remainTime.Minutes, remainTime.Seconds);
			yield return new WaitForSeconds(1f);
		}
		SpeicalBundlePackTime.text = string.Format("00:00:00:00");
		SpeicalBundlePackButton.SetActive(false);
	}

	bool IsRemainSpeicalBundleButton() {
		string SpeicalBundleEndTimeString = PlayerPrefs.GetString("SpeicalBundleEndTime", "NONE");
		string SpeicalBundleBuyTimeString = PlayerPrefs.GetString("SpeicalBundleBuyTime", "NONE");
		string formatString = "yyyyMMddHHmmss";

		// The first call opens a three-day window from now.
		if (SpeicalBundleEndTimeString == "NONE") {
			SpeicalBundleEndTimeString = DateTime.Now.AddDays(3).ToString("yyyyMMddHHmmss");
			PlayerPrefs.SetString("SpeicalBundleEndTime", SpeicalBundleEndTimeString);
			PlayerPrefs.Save();
		} else {
		}

		// After a purchase the offer is hidden for three days from the buy time; after that the
		// end time is moved to buy time plus six days, and the offer shows only while that is
		// ahead.
		if (SpeicalBundleBuyTimeString != "NONE") {
			DateTime BuyTime = DateTime.ParseExact (SpeicalBundleBuyTimeString, formatString, null);
			DateTime EndTime = System.DateTime.Now;
			EndTime = BuyTime.AddDays (3);

			// Compare returns 0 or more while the buy time plus three days is still at or after
			// now.
			int result = System.DateTime.Compare (EndTime, System.DateTime.Now);
			if (result >= 0) {
				return false;
			} else {
				SpeicalBundleEndTimeString = EndTime.AddDays(3).ToString("yyyyMMddHHmmss");
				PlayerPrefs.SetString("SpeicalBundleEndTime", SpeicalBundleEndTimeString);
				PlayerPrefs.Save();
				return System.DateTime.Compare (EndTime.AddDays (3), System.DateTime.Now) > 0;
			}
		} else {
			// With no purchase stored, this is the same rolling rule as the starter pack: active
			// while the end is ahead, closed for the next three days, then reopened for three days
			// from now.
			DateTime SaleEndTime = DateTime.ParseExact(SpeicalBundleEndTimeString, formatString, null);
			TimeSpan remainTime = SaleEndTime - DateTime.Now;

			if (remainTime.TotalSeconds > 0) {
				return true;
			} else {
				if (remainTime.TotalDays <= -3) {
					SpeicalBundleEndTimeString = DateTime.Now.AddDays (3).ToString ("yyyyMMddHHmmss");
					PlayerPrefs.SetString ("SpeicalBundleEndTime", SpeicalBundleEndTimeString);
					PlayerPrefs.Save ();
					return true;
				} else {
					return false;
				}
			}
		}
	}

	private void SetSpecialOfferButton() {
		// A session flag keeps the automatic popup to the first time the offer shows; later calls
		// only restart the button and its timer.
		if (IsRemainSpeicalofferSaleButton ()) {
			SpeicalofferSaleButton.SetActive (true);
			StopCoroutine ("SpeicalofferSaleTimer");
			StartCoroutine ("SpeicalofferSaleTimer");
			if (!Director.VisSpecialOfferPackPopup) {
				Director.VisSpecialOfferPackPopup = true;
				Scene.ShowPopup ("SpecialOfferPopup");
			}
		} else {
			SpeicalofferSaleButton.SetActive (false);
		}
	}

	private IEnumerator SpeicalofferSaleTimer()
	{
		string formatString = "yyyyMMddHHmmss";
		string dateString = PlayerPrefs.GetString("SpeicalofferSaleEndTime", "NONE");
		if (dateString == "NONE") {
			dateString = DateTime.Now.AddDays(3).ToString("yyyyMMddHHmmss");
		}
		DateTime SaleEndTime = DateTime.ParseExact(dateString, formatString, null);

		TimeSpan remainTime = SaleEndTime - DateTime.Now;

		while (remainTime.Days > 0 || remainTime.Seconds > 0 || remainTime.Minutes > 0 || remainTime.Hours > 0)
		{
			remainTime = SaleEndTime - DateTime.Now;
			SpeicalofferSaleTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainTime.Hours + (remainTime.Days * 24), remainTime.Minutes, remainTime.Seconds);
			yield return new WaitForSeconds(1f);
		}
		SpeicalofferSaleTime.text = string.Format("00:00:00:00");
		SpeicalofferSaleButton.SetActive(false);
	}

	bool IsRemainSpeicalofferSaleButton() {
		string SpeicalofferSaleEndTimeString = PlayerPrefs.GetString("SpeicalofferSaleEndTime", "NONE");
		string SpeicalofferSaleBuyTimeString = PlayerPrefs.GetString("SpeicalofferSaleBuyTime", "NONE");
		string formatString = "yyyyMMddHHmmss";

		if (SpeicalofferSaleEndTimeString == "NONE") {
			SpeicalofferSaleEndTimeString = DateTime.Now.AddDays(3).ToString("yyyyMMddHHmmss");
			PlayerPrefs.SetString("SpeicalofferSaleEndTime", SpeicalofferSaleEndTimeString);
			PlayerPrefs.Save();
		} else {
		}

		// Same purchase rule as the bundle: hidden for three days after the buy time, then shown
		// until buy time plus six days, with the new end stored.
		if (SpeicalofferSaleBuyTimeString != "NONE") {
			DateTime BuyTime = DateTime.ParseExact (SpeicalofferSaleBuyTimeString, formatString, null);
			DateTime EndTime = System.DateTime.Now;
			EndTime = BuyTime.AddDays (3);

			int result = System.DateTime.Compare (EndTime, System.DateTime.Now);
			if (result >= 0) {
				return false;
			} else {
				SpeicalofferSaleEndTimeString = EndTime.AddDays(3).ToString("yyyyMMddHHmmss");
				PlayerPrefs.SetString("SpeicalofferSaleEndTime", SpeicalofferSaleEndTimeString);
				PlayerPrefs.Save();
				return System.DateTime.Compare (EndTime.AddDays (3), System.DateTime.Now) > 0;
			}
		} else {
			// With no purchase, the window is active while its end is ahead, stays closed for
			// three days after that, then reopens for three days.
			DateTime SaleEndTime = DateTime.ParseExact(SpeicalofferSaleEndTimeString, formatString, null);
			TimeSpan remainTime = SaleEndTime - DateTime.Now;

			if (remainTime.TotalSeconds > 0) {
				return true;
			} else {
				if (remainTime.TotalDays <= -3) {
					SpeicalofferSaleEndTimeString = DateTime.Now.AddDays (3).ToString ("yyyyMMddHHmmss");
					PlayerPrefs.SetString ("SpeicalofferSaleEndTime", SpeicalofferSaleEndTimeString);
					PlayerPrefs.Save ();
					return true;
				} else {
					return false;
				}
			}
		}
	}

	private IEnumerator CoinsSaleTimer()
	{
		string formatString = "yyyyMMddHHmmss";
		string dateString = PlayerPrefs.GetString("CoinsSaleEndTime", "NONE");
		if (dateString == "NONE") {
			dateString = DateTime.Now.AddDays(3).ToString("yyyyMMddHHmmss");
		}
		DateTime SaleEndTime = DateTime.ParseExact(dateString, formatString, null);

		TimeSpan remainTime = SaleEndTime - DateTime.Now;

		while (remainTime.Days > 0 || remainTime.Seconds > 0 || remainTime.Minutes > 0 || remainTime.Hours > 0)
		{
			remainTime = SaleEndTime - DateTime.Now;
			CoinsSaleTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainTime.Hours + (remainTime.Days * 24), remainTime.Minutes, remainTime.Seconds);
			yield return new WaitForSeconds(1f);
		}
		CoinsSaleTime.text = string.Format("00:00:00:00");
		CoinsSaleButton.SetActive(false);
	}

	private void SetCoinsSaleButton() {
		// The coin sale replaces the starter button. Like the special offer, it opens its popup
		// automatically only once per session.
		if (IsRemainCoinsSaleButton ()) {
			StarterPackButton.SetActive (false);
			CoinsSaleButton.SetActive (true);
			StopCoroutine ("CoinsSaleTimer");
			StartCoroutine ("CoinsSaleTimer");
			if (!Director.VisCoinPackPopup) {
				Director.VisCoinPackPopup = true;
				Scene.ShowPopup ("CoinsSalePackPopup");
			}
		} else {
			CoinsSaleButton.SetActive (false);
		}
	}

	bool IsRemainCoinsSaleButton() {
		string CoinsSaleEndTimeString = PlayerPrefs.GetString("CoinsSaleEndTime", "NONE");
		string CoinsSaleBuyTimeString = PlayerPrefs.GetString("CoinsSaleBuyTime", "NONE");
		string formatString = "yyyyMMddHHmmss";

		if (CoinsSaleEndTimeString == "NONE") {
			CoinsSaleEndTimeString = DateTime.Now.AddDays(3).ToString("yyyyMMddHHmmss");
			PlayerPrefs.SetString("CoinsSaleEndTime", CoinsSaleEndTimeString);
			PlayerPrefs.Save();
		} else {
		}

		// After a coin sale purchase, the offer is hidden for three days, then shown until buy
		// time plus six days.
		if (CoinsSaleBuyTimeString != "NONE") {
			DateTime BuyTime = DateTime.ParseExact (CoinsSaleBuyTimeString, formatString, null);
			DateTime EndTime = System.DateTime.Now;
			EndTime = BuyTime.AddDays (3);

			int result = System.DateTime.Compare (EndTime, System.DateTime.Now);
			if (result >= 0) {
				return false;
			} else {
				CoinsSaleEndTimeString = EndTime.AddDays(3).ToString("yyyyMMddHHmmss");
				PlayerPrefs.SetString("CoinsSaleEndTime", CoinsSaleEndTimeString);
				PlayerPrefs.Save();
				return System.DateTime.Compare (EndTime.AddDays (3), System.DateTime.Now) > 0;
			}
		} else {
			// With no purchase, the coin sale uses the rolling rule: active until its end, closed
			// for the next three days, then renewed for three days from now.
			DateTime SaleEndTime = DateTime.ParseExact(CoinsSaleEndTimeString, formatString, null);
			TimeSpan remainTime = SaleEndTime - DateTime.Now;

			if (remainTime.TotalSeconds > 0) {
				return true;
			} else {
				if (remainTime.TotalDays <= -3) {
					CoinsSaleEndTimeString = DateTime.Now.AddDays (3).ToString ("yyyyMMddHHmmss");
					PlayerPrefs.SetString ("CoinsSaleEndTime", CoinsSaleEndTimeString);
					PlayerPrefs.Save ();
					return true;
				} else {
					return false;
				}
			}
		}
	}

	private void SetSaleButton() {
		int iStarterPackNum = PlayerPrefs.GetInt("StarterPackBuyCount", 0);
		// After any starter pack purchase, the starter popup is marked as seen and the offer
		// depends on the coin count. At 50 coins or fewer the coin sale is checked; at 51 or more
		// the special offer is.
		if (iStarterPackNum > 0) {
			
			Director.VisStarterPackPopup = true;
			int iCoinCount = PriveLio.Wallet.GetItemCount ("coin");
			if (iCoinCount <= 50) {
				SetCoinsSaleButton ();
			} else {
				SetSpecialOfferButton ();
			}
		} else {
			SetStarterPackButton ();
		}
	}

	/// <summary>
	/// These labels and buttons pair with the countdown coroutines above; each coroutine writes its
	/// label and hides its button at zero.
	/// </summary>
	public GameObject CoinsSaleButton;
	public TextMeshPro CoinsSaleTime;

	public TextMeshPro StarterPackTime;

	public GameObject SpeicalBundlePackButton;
	public TextMeshPro SpeicalBundlePackTime;

	public GameObject SpeicalofferSaleButton;
	public TextMeshPro SpeicalofferSaleTime;

	void HideCoinsSaleButton() {
		CoinsSaleButton.SetActive (false);
	}

	void HideStarterPackButton() {
		StarterPackButton.SetActive (false);
	}

	void HideSpeicalofferSaleButton() {
		SpeicalofferSaleButton.SetActive (false);
	}

	void OnClickCoinsSale() {
		BMSoundHelper.Play("button_click");
		Scene.ShowPopup ("CoinsSalePackPopup");
	}

	void OnClickStarterPack() {
		BMSoundHelper.Play("button_click");
		// Opens the popup matching the stored background type; GetStarterBgType stores BG_TYPE_1
		// if none is saved.
		if (GetStarterBgType () == "BG_TYPE_2") {
			Scene.ShowPopup ("StarterPackBPopup");
		} else {
			Scene.ShowPopup ("StarterPackPopup");
		}
	}

	void OnClickSpecialBundlePack() {
		BMSoundHelper.Play("button_click");
		Scene.ShowPopup ("SpecialBundlePopup");
	}

	void OnClickSpecialOfferPack() {
		BMSoundHelper.Play("button_click");
		Scene.ShowPopup ("SpecialOfferPopup");
	}
	#endregion
	
	#region Effect

	private void ShowEffectPop(GameObject go, Vector3 targetPos, Action callback = null)
	{
		// Moves the destination 3 units further along negative z than the given point.
		targetPos.z -= 3f;
		
		var pos = go.transform.position;
		// The path starts 3 units above the object and ends 0.7 left and 0.3 below its start
		// position.
		var end = new Vector3(pos.x - 0.7f, pos.y - 0.3f, pos.z);
		var points = new [] {
                new Vector3(pos.x - 0.7f, pos.y + 3, pos.z),
                end
        };
		
		// On completion the optional callback runs first, then the object is deactivated.
		var sequence = new Holoville.HOTween.Sequence(new SequenceParms().OnComplete(() =>
                                                                             {
                                                                                if (callback != null)
                                                                                    callback();

                                                                                go.SetActive(false);
                                                                             }));
		// The first second follows the path with a bounce ease. At one second the second tween
		// starts and moves to the target over another second, so the whole pop lasts two seconds.
		sequence.Insert(0.0f, HOTween.To(go.transform, 1.0f, new TweenParms().Prop("position", new Holoville.HOTween.Plugins.PlugVector3Path(points, PathType.Linear)).Ease(EaseType.EaseOutBounce)));
		sequence.Insert(1.0f, HOTween.To(go.transform, 1.0f, new TweenParms().Prop("position", targetPos).Ease(EaseType.EaseInOutSine)));
		
		sequence.Play();
	}
	#endregion

	#region Custom
	/// <summary>
	/// Values for the private field type, which no shown method reads.
	/// </summary>
	private enum TYPE {
		MILESTONE,
		DAILYBONUS,
	}
	#endregion
}
