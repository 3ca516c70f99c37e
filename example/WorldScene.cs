using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using static PlayScene;

/// <summary>
/// The world scene as the game's scene file would hold it, built in code: the scene root with its
/// handler, camera and map of levels, and the WorldOverlay view with the coins, the daily spin, the
/// sale buttons and three pages (the store, the main page, the daily quests with their boss and
/// refresh timer) under the tab bar. Built inactive; Scene activates it, so that every Awake runs with
/// its fields set. The quest rows come from the pool, made from the "QuestItem" prefab.
/// </summary>
public class WorldScene
{
	/// <summary>Popups that the game opens (on the world map and in a level) and whose handlers are not here: blank views with a close button.</summary>
	static readonly string[] Popups = { "DailySpinPopup", "QuestBossRewardPopup", "SpecialOfferPopup", "SpecialBundlePopup", "SettingPopup", "GameServicePopup", "HeartRefillPopup", "QuitPopup", "BuyPopup", "PausePopup", "StorePopup" };
	static readonly string[] PageNames = { "shop", "main", "quests" };

	public WorldMapSceneHandler Handler { get; private set; }
	public WorldOverlayHandler Overlay { get; private set; }
	public QuestBoss Boss { get; private set; }
	public RefreshTimer Timer { get; private set; }
	public StoreHandler Store { get; private set; }

	static void SetPrivate(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>The prefab of a daily quest row: texts, icons, progress bar, Play and Claim, and the completed mark.</summary>
	public static void RegisterPrefabs()
	{
		var row = PlayScene.Prefab("QuestItem");
		var q = row.AddComponent<QuestItem>();
		q.title = Child<TextMeshPro>(row, "title");
		q.desc = Child<TextMeshPro>(row, "desc");
		q.bg = Child<tk2dSlicedSprite>(row, "bg");
		q.needs = Child(row, "needs");
		q.needsIcon = Child<tk2dSprite>(q.needs, "icon");
		q.rewardIcon = Child<tk2dSprite>(row, "rewardIcon");
		q.rewardCountText = Child<TextMeshPro>(row, "rewardCount");
		q.progressText = Child<TextMeshPro>(row, "progressText");
		q.progress = Child<tk2dProgress>(row, "progress");
		q.playingUI = Child(row, "playing");
		q.playingUI.AddComponent<tk2dSprite>();
		Child(q.playingUI, "Particle").SetActive(false);
		Button(q.playingUI, "PlayBtn", row, "OnClickPlayBtn");
		Button(q.playingUI, "ClaimBtn", row, "OnClickGet");
		q.completedUI = Child(row, "completed");
		q.animator = row.AddComponent<Animator>();
	}

	/// <summary>Builds the scene and its overlay (inactive) and registers the overlay and the popups with Scene.</summary>
	public WorldScene()
	{
		// A new start is a new session: nothing was shown yet.
		foreach (var field in typeof(Director).GetFields(BindingFlags.Public | BindingFlags.Static))
			field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		DailySpinPopupHandler.isAlarm = false;
		WorldMapSceneHandler.isMove = false;
		WorldOverlayHandler.isWatchedAd = false;
		WorldOverlayHandler.isDoubleReward = false;

		var root = new GameObject("WorldScene");
		root.SetActive(false);
		Handler = root.AddComponent<WorldMapSceneHandler>();
		Child<Camera>(root, "Camera");
		Handler.map = Child(root, "Map").transform;

		Overlay = BuildOverlay();
		Scene.Register("WorldOverlay", Overlay.gameObject);
		foreach (var name in Popups)
		{
			var view = new GameObject(name);
			string popup = name;
			Child<tk2dUIItem>(view, "close").OnClickUIItem += item => Scene.ClosePopup(popup);
			Scene.Register(name, view);
		}
		StoreScene.RegisterPopups();
		var ready = new GameObject("ReadyPopup");
		ready.SetActive(false);
		ready.AddComponent<ReadyPopupHandler>().levelNumber = Child<TextMeshPro>(ready, "levelNumber");
		Button(ready, "play", ready, "OnClickPlay");
		Button(ready, "close", ready, "OnClickClose");
		Scene.Register("ReadyPopup", ready);
	}

	WorldOverlayHandler BuildOverlay()
	{
		var view = new GameObject("WorldOverlay");
		view.SetActive(false);
		var o = view.AddComponent<WorldOverlayHandler>();
		o.cam = Child<Camera>(view, "UICamera");
		SetPrivate(o, "curtain", Child(view, "curtain"));
		o.customCurtain = Child(view, "customCurtain");
		o.customCurtain.SetActive(false);
		o.grayColorShader = new Shader { name = "GrayColor" };
		o.blendVertexColorShader = new Shader { name = "BlendVertexColor" };
		o.coinCount = Child<TextMeshPro>(view, "coinCount");
		Button(view, "HeartStore", view, "OnClickHeartStore");
		Button(view, "CoinStore", view, "OnClickCoinStore");
		Button(view, "Setting", view, "OnClickSetting");
		Button(view, "GameService", view, "OnClickGameService");
		Button(view, "GoToLastLevel", view, "OnClickGoToLastLevel");
		Button(view, "Revive", view, "OnClickRevive");
		Button(view, "AdButton", view, "OnClickAdButton");

		o.notiDailySpin = Child(view, "notiDailySpin");
		o.dailySpin = Button(view, "DailySpin", view, "OnClickDailySpin").gameObject;
		o.dailySpinAD = Button(view, "DailySpinAD", view, "OnClickDailySpin").gameObject;
		o.dailySpinTurnOn = Child(o.dailySpin, "turnOn");
		o.dailySpinTurnOff = Child(o.dailySpin, "turnOff");
		o.dailySpinWarnning = Child(o.dailySpin, "warning");
		o.nextDailySpinTime = Child<TextMeshPro>(o.dailySpinTurnOff, "time");
		o.btnMilestone = Child(view, "btnMilestone");
		o.notiDailyBonus = Child(view, "notiDailyBonus");

		o.StarterPackButton = Button(view, "StarterPack", view, "OnClickStarterPack").gameObject;
		o.StarterPackTime = Child<TextMeshPro>(o.StarterPackButton, "time");
		o.CoinsSaleButton = Button(view, "CoinsSale", view, "OnClickCoinsSale").gameObject;
		o.CoinsSaleTime = Child<TextMeshPro>(o.CoinsSaleButton, "time");
		o.SpeicalofferSaleButton = Button(view, "SpecialOffer", view, "OnClickSpecialOfferPack").gameObject;
		o.SpeicalofferSaleTime = Child<TextMeshPro>(o.SpeicalofferSaleButton, "time");
		o.SpeicalBundlePackButton = Button(view, "SpecialBundle", view, "OnClickSpecialBundlePack").gameObject;
		o.SpeicalBundlePackTime = Child<TextMeshPro>(o.SpeicalBundlePackButton, "time");
		foreach (var sale in new[] { o.StarterPackButton, o.CoinsSaleButton, o.SpeicalofferSaleButton, o.SpeicalBundlePackButton })
			sale.SetActive(false);

		// The pages, side by side: the store, the main page, the daily quests.
		o.mainlist = Child<tk2dUIScrollPage>(view, "MainList");
		o.mainlist.content = Child(o.mainlist.gameObject, "Pages").transform;
		Store = StoreScene.BuildStore(o.mainlist.content.gameObject);
		o.contentShop = Store.gameObject;
		o.contentMain = Child(o.mainlist.content.gameObject, "ContentMain");
		var quests = Child(o.mainlist.content.gameObject, "ContentQuest");
		o.mainlist.pages = new[] { o.contentShop, o.contentMain, quests };
		for (int i = 0; i < 3; i++)
			o.mainlist.pages[i].transform.localPosition = new Vector3(o.mainlist.pageWidth * i, 0, 0);
		o.mainlist.onChangedPage = o.OnChangedPage;
		Button(o.contentMain, "MoreOffer", view, "OnClickSlide");

		o.dailyQuestItemRoot = Child(quests, "QuestItems").transform;
		o.questReadyForm = Child(quests, "ReadyForm");
		Timer = Child<RefreshTimer>(quests, "RefreshTimer");
		Timer.refreshTime = Child<TextMeshPro>(Timer.gameObject, "time");
		Boss = Child<QuestBoss>(quests, "QuestBoss");
		Boss.playingUI = Child(Boss.gameObject, "playing");
		Boss.achievedUI = Child(Boss.gameObject, "achieved");
		Boss.completedUI = Child(Boss.gameObject, "completed");
		Boss.ClaimBtn = Button(Boss.achievedUI, "BossClaimBtn", Boss.gameObject, "OnClickGet").gameObject;

		// The tab bar: one button a page and the hover mark under the page shown.
		var tabs = Child(view, "BottomTabs");
		o.BottomSlideButton = tabs.AddComponent<BottomSlideTap>();
		o.BottomSlideButton.hover = Child(tabs, "hover").transform;
		var names = new[] { "BtnShop", "BtnMain", "BtnDailyQuest" };
		o.BottomSlideButton.buttons = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			var tab = Button(tabs, names[i], view, "OnClickSlide").gameObject;
			tab.transform.localPosition = new Vector3(-3 + 3 * i, 0, 0);
			o.BottomSlideButton.buttons[i] = tab;
		}
		o.questWarnning = Child(o.BottomSlideButton.buttons[2], "warning");
		o.questWarnningCount = Child<TextMeshPro>(o.questWarnning, "count");
		return o;
	}

	/// <summary>Opens the world map: the world scene becomes the current one and its overlay opens. Like a scene load, the quest rows of an earlier visit go back to the pool.</summary>
	public void Open(object param)
	{
		foreach (var row in Overlay.dailyQuestItemRoot.GetComponentsInChildren<QuestItem>(true))
			BMPool.Abandon(row.gameObject);
		Scene.ChangeScene(Handler);
		Scene.ShowOverlay("WorldOverlay", param);
	}

	public bool IsOpen
	{
		get { return Scene.CurrentScene() == Handler; }
	}

	/// <summary>The quest rows shown, top first.</summary>
	public QuestItem[] Rows
	{
		get { return Overlay.dailyQuestItemRoot.GetComponentsInChildren<QuestItem>(); }
	}

	static string Shown(GameObject go, string text)
	{
		return go.activeInHierarchy ? text : null;
	}

	/// <summary>What the world map shows: coins, daily spin, sale buttons, page, quests, boss and timers.</summary>
	public void Describe(StringBuilder sb)
	{
		var o = Overlay;
		sb.AppendLine(string.Format("WORLD MAP, coins {0}, page {1} (tab {2}), map at level {3:F0}{4}", o.coinCount.text, PageNames[o.mainlist.CurrentPage],
			o.BottomSlideButton.Current ?? "-", 1 - Handler.map.localPosition.y / Handler.levelSpacing, WorldMapSceneHandler.isMove ? " (moving)" : ""));
		string spin = o.notiDailySpin.activeSelf ? "notice (from level 14)"
			: !o.dailySpin.activeSelf && !o.dailySpinAD.activeSelf ? "hidden"
			: o.dailySpinTurnOn.activeSelf ? "ready" + (o.dailySpinWarnning.activeSelf ? " (warning)" : "")
			: "next in " + o.nextDailySpinTime.text;
		sb.AppendLine("daily spin: " + spin);
		var sales = new[] {
			Shown(o.StarterPackButton, "starter pack " + o.StarterPackTime.text), Shown(o.CoinsSaleButton, "coins sale " + o.CoinsSaleTime.text),
			Shown(o.SpeicalofferSaleButton, "special offer " + o.SpeicalofferSaleTime.text), Shown(o.SpeicalBundlePackButton, "special bundle " + o.SpeicalBundlePackTime.text),
		}.Where(s => s != null).ToArray();
		sb.AppendLine("sale: " + (sales.Length == 0 ? "none" : string.Join(", ", sales)));
		sb.AppendLine(string.Format("quests: {0}, refresh in {1}, warning {2}", o.questReadyForm.activeSelf ? "ready form (from level 20)" : Rows.Length + " rows",
			Timer.refreshTime.text, o.questWarnning.activeSelf ? o.questWarnningCount.text : "off"));
		int n = 0;
		foreach (var row in Rows)
		{
			string state = row.completedUI.activeSelf ? "rewarded" : row.playingUI.transform.Find("ClaimBtn").gameObject.activeSelf ? "Claim" : "Play";
			sb.AppendLine(string.Format("quest {0}: {1} {2} | needs {3} | reward {4} {5} | {6} ({7:F0}%) | {8}", ++n, row.title.text, row.desc.text,
				row.needsIcon.spriteName, row.rewardIcon.spriteName, row.rewardCountText.text, row.progressText.text, row.progress.Percent, state));
		}
		if (!o.questReadyForm.activeSelf)
			sb.AppendLine("quest boss: " + (Boss.playingUI.activeSelf ? "tracking" : Boss.achievedUI.activeSelf ? "achieved (BossClaimBtn)" : "rewarded"));
		StoreScene.Describe(Store, o.mainlist.CurrentPage == 0, sb);
		var popup = Scene.CurrentPopup();
		if (popup != null && popup.GetComponent<ReadyPopupHandler>() != null)
			sb.AppendLine("ready popup: level " + popup.GetComponent<ReadyPopupHandler>().levelNumber.text);
	}
}
