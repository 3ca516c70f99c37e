/*
 * Checks the world map's parts through a Host: the coin count, the daily spin, the daily quests
 * and their boss, the sale popups, the page slider and the map move. Most tests call Map, which
 * writes the record's cleared level and quest counters, gains coins, reopens the map with `map`
 * and closes any popup that opened by itself. What the map shows is then read from the overlay's
 * objects and from the screen text. Tests that change a static platform flag set it back in a
 * finally block, and tests with a save use a temporary file that is deleted at the end.
 */
using System;
using System.IO;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The world map's jobs, run through the start: its record is set directly, then `map` opens the map again.</summary>
public class WorldTests
{
	static Data.Record Record
	{
		get { return DataContainer<Data.Root>.Data.gameData.record; }
	}

	/// <summary>
	/// A start whose player has cleared that many levels, with the quest counters and coins given, on the
	/// world map; a sale popup that opens by itself is closed unless the test keeps it.
	/// </summary>
	static Host Map(int cleared, int yellow = 0, int xBreaker = 0, int coins = 0, Host host = null, bool keepPopup = false)
	{
		host = host ?? new Host();
		// Written before `map`, so the reopened map is built from these values.
		Record.CurrentClearLevel = cleared;
		Record.Quest_YellowPieceCount = yellow;
		Record.Quest_UseXBreakerCount = xBreaker;
		// Coins are gained only when positive; Wallet.Gain adds to what the wallet already holds.
		if (coins > 0)
			Wallet.Gain("coin", coins, "test");
		Do(host, "map");
		// Runs only when a popup is open, since `button close` needs one.
		if (!keepPopup && Scene.CurrentPopup() != null)
			Do(host, "button close");
		return host;
	}

	static string Claim(QuestItem row)
	{
		// A playing row with its ClaimBtn shown is "Claim"; a completed row is "rewarded";
		// anything else, including a playing row with no ClaimBtn, is "Play".
		return row.playingUI.activeSelf && row.playingUI.transform.Find("ClaimBtn").gameObject.activeSelf ? "Claim"
			: row.completedUI.activeSelf ? "rewarded" : "Play";
	}

	static void Tap(GameObject button)
	{
		button.GetComponent<tk2dUIItem>().SimulateClick();
		Run(0);
	}

	[Fact]
	public void TheStartOpensTheWorldMapAndMapComesBackFromALevel()
	{
		var host = new Host();
		Assert.True(host.World.IsOpen);
		Assert.Contains("WORLD MAP", host.Screen());
		Do(host, "level 1");
		Assert.False(host.World.IsOpen);
		string screen = Do(host, "map");
		Assert.True(host.World.IsOpen);
		Assert.Contains("WORLD MAP, coins 0, page main", screen);
		Assert.DoesNotContain("LEVEL 1", screen);
		// `map` takes no argument.
		Assert.StartsWith("unknown command", Do(host, "map 2"));
	}

	[Fact]
	public void TheCoinCountHasThousandsSeparators()
	{
		var host = Map(3);
		Assert.Equal("0", host.World.Overlay.coinCount.text);
		host = Map(3, coins: 1234567);
		// 1234567 is shown as "1,234,567".
		Assert.Equal("1,234,567", host.World.Overlay.coinCount.text);
		// A gain that the map is told of (as a claimed quest tells it) counts up, separators kept.
		Wallet.Gain("coin", 1000, "test");
		Scene.SendMessage<WorldOverlayHandler>("SetCurrentCoin");
		Run(1);
		// 1,234,567 + 1,000 = 1,235,567, reached after one second of counting up.
		Assert.Equal("1,235,567", host.World.Overlay.coinCount.text);
	}

	[Fact]
	public void TheDailySpinIsANoticeBelowLevel14ThenReadyOrCountingDown()
	{
		// At 13 cleared levels only the notice shows; from 14 on the spin button itself shows.
		var o = Map(13).World.Overlay;
		Assert.True(o.notiDailySpin.activeSelf);
		Assert.False(o.dailySpin.activeSelf);

		o = Map(14).World.Overlay;
		Assert.False(o.notiDailySpin.activeSelf);
		Assert.True(o.dailySpin.activeSelf && o.dailySpinTurnOn.activeSelf && !o.dailySpinTurnOff.activeSelf);

		var host = new Host();
		// The next spin is two hours away, so the button is off and the time shown starts at
		// 01:59.
		PlayerPrefs.SetString("dailyRewardDate", DateTime.Now.AddHours(2).ToString());
		o = Map(14, host: host).World.Overlay;
		Assert.True(o.dailySpinTurnOff.activeSelf && !o.dailySpinTurnOn.activeSelf);
		Assert.Matches(@"^01:59:\d\d$", o.nextDailySpinTime.text);
		Assert.Contains("daily spin: next in 01:59:", host.Screen());

		// On the first run after install no daily spin shows at all.
		Context.BMPlatform.isFirstRun = true;
		try
		{
			o = Map(14).World.Overlay;
			Assert.False(o.notiDailySpin.activeSelf || o.dailySpin.activeSelf || o.dailySpinAD.activeSelf);
		}
		finally
		{
			// Restored in finally so a failed assert leaves no first-run flag for later tests.
			Context.BMPlatform.isFirstRun = false;
		}
	}

	[Fact]
	public void TheQuestPanelOpensFromLevel20WithTheWarningOfAchievedQuests()
	{
		// At 19 cleared levels the ready form shows and there are no rows, however high the
		// counters are.
		var host = Map(19, yellow: 500, xBreaker: 500);
		Assert.True(host.World.Overlay.questReadyForm.activeSelf);
		Assert.Empty(host.World.Rows);

		host = Map(20);
		Assert.False(host.World.Overlay.questReadyForm.activeSelf);
		Assert.Equal(3, host.World.Rows.Length);
		Assert.False(host.World.Overlay.questWarnning.activeSelf);

		// Counters of 500 achieve all three quests, so the warning shows a count of "3".
		host = Map(20, yellow: 500, xBreaker: 500);
		Assert.True(host.World.Overlay.questWarnning.activeSelf);
		Assert.Equal("3", host.World.Overlay.questWarnningCount.text);
		Assert.Equal(3, DailyQuestManager.AchievedCount);
	}

	[Fact]
	public void AQuestRowShowsTitleRewardAndProgressWithAHeartForARewardNotYetUnlocked()
	{
		var host = new Host();
		var quests = DailyQuestManager.DailyQuests.ToArray();
		Assert.Equal(new[] { 0, 1, 2 }, quests.Select(q => q.GroupIndex));
		var easy = quests[0];
		easy.RewardIndex = 1; // rainbow, from level 31
		// Level 25 is below 31, so the rainbow reward is not yet unlocked and the heart shows in
		// its place.
		Map(25, yellow: 10, xBreaker: 4, host: host);
		var row = host.World.Rows[0];
		Assert.Equal(easy.Title, row.title.text);
		Assert.Equal(easy.Description, row.desc.text);
		Assert.Equal(easy.NeedsName, row.needsIcon.spriteName);
		Assert.Equal("store_hart", row.rewardIcon.spriteName);
		Assert.Equal("x1", row.rewardCountText.text);
		string progress = easy.GetProgress();
		Assert.Equal(progress, row.progressText.text);
		// The bar follows the "done/goal" text: a text of 4/8 would give 50 percent.
		int done = int.Parse(progress.Split('/')[0]), goal = int.Parse(progress.Split('/')[1]);
		Assert.Equal(100f * done / goal, row.progress.Percent, 3);
		Assert.Equal("Play", Claim(row));

		Map(31, yellow: 10, xBreaker: 4, host: host);
		Assert.Equal("item_magic", host.World.Rows[0].rewardIcon.spriteName);
	}

	[Fact]
	public void ClaimingPaysTheRewardMarksItAndUpdatesTheBossAndTheWarning()
	{
		var host = new Host();
		foreach (var quest in DailyQuestManager.DailyQuests)
			quest.RewardIndex = 0; // coin
		Map(20, yellow: 500, xBreaker: 500, host: host);
		var row = host.World.Rows[0];
		Assert.Equal("Claim", Claim(row));
		Assert.Equal("store_coin2", row.rewardIcon.spriteName);
		// The number picks among the ClaimBtn buttons still shown; the first row is the first one
		// here.
		Do(host, "button ClaimBtn 1");
		// A coin reward pays one coin, which the count shows after a second.
		Assert.Equal(1, Wallet.GetItemCount("coin"));
		Assert.Equal("rewarded", Claim(row));
		Assert.Equal(Quest.STATE.REWARDED, DailyQuestManager.DailyQuests.First().State);
		// The warning counts only achieved quests not yet rewarded: 3 drops to 2.
		Assert.Equal("2", host.World.Overlay.questWarnningCount.text);
		// The boss stays tracking until all three quests are rewarded.
		Assert.Equal(Quest.STATE.TRACKING, host.World.Boss.State);
		Run(1);
		Assert.Equal("1", host.World.Overlay.coinCount.text);

		// A quest that is not cleared offers Play, not Claim.
		host = Map(20, yellow: 0, xBreaker: 0);
		Assert.All(host.World.Rows, r => Assert.Equal("Play", Claim(r)));
		// Only the first line of the reply is compared.
		Assert.Equal("no button ClaimBtn", Do(host, "button ClaimBtn").Split('\n')[0]);
	}

	[Fact]
	public void PlayGoesToTheMainPageAndOpensTheReadyPopupOfTheNextLevel()
	{
		var host = Map(20);
		Do(host, "button BtnDailyQuest");
		Run(1);
		// The pages run 0 store, 1 main, 2 quests.
		Assert.Equal(2, host.World.Overlay.mainlist.CurrentPage);
		// Cleared level 20, so Play opens the ready popup of level 21, after a short delay: none
		// at once, one after 0.2 seconds.
		Do(host, "button PlayBtn 2");
		Assert.Equal(1, host.World.Overlay.mainlist.CurrentPage);
		Assert.Null(Scene.CurrentPopup());
		Run(0.2f);
		Assert.Equal("ReadyPopup", Scene.CurrentPopup().name);
		Assert.Contains("ready popup: level 21", host.Screen());
		Do(host, "button close");
		Assert.Null(Scene.CurrentPopup());
	}

	[Fact]
	public void TheReadyPopupsPlayOpensItsLevel()
	{
		var host = Map(20);
		Do(host, "button PlayBtn");
		Run(0.2f);
		string screen = Do(host, "button play");
		Assert.Null(Scene.CurrentPopup());
		Assert.False(host.World.IsOpen);
		// The popup's play starts level 21 in the PLAY state and leaves the map.
		Assert.Contains("(global 21), state PLAY", screen);
	}

	[Fact]
	public void TheQuestBossIsAchievedAtThreeRewardedPaysOnceAndStaysRewarded()
	{
		var host = Map(20, yellow: 500, xBreaker: 500);
		var boss = host.World.Boss;
		// Each claim hides its row's button, so `ClaimBtn 1` reaches the next unclaimed row each
		// time.
		Do(host, "button ClaimBtn 1");
		Do(host, "button ClaimBtn 1");
		Assert.Equal(Quest.STATE.TRACKING, boss.State);
		Assert.True(boss.playingUI.activeSelf);
		Do(host, "button ClaimBtn 1");
		// The third rewarded quest turns the boss to achieved.
		Assert.Equal(Quest.STATE.ACHIEVED, boss.State);
		Assert.True(boss.achievedUI.activeSelf);
		Assert.Contains("quest boss: achieved", host.Screen());

		Do(host, "button BossClaimBtn");
		Assert.Equal(Quest.STATE.REWARDED, boss.State);
		Assert.True(boss.completedUI.activeSelf && !boss.achievedUI.activeSelf);
		Assert.Equal("QuestBossRewardPopup", Scene.CurrentPopup().name);
		Do(host, "button close");

		// Its button is gone, and opening the map again keeps it rewarded with no second reward.
		Assert.StartsWith("no button BossClaimBtn", Do(host, "button BossClaimBtn"));
		// The popup is kept, so any reward popup that opened by itself would be seen here.
		Map(20, yellow: 500, xBreaker: 500, host: host, keepPopup: true);
		Assert.Equal(Quest.STATE.REWARDED, boss.State);
		Assert.Null(Scene.CurrentPopup());
	}

	[Fact]
	public void QuestStatesLastBetweenStartsAndANewDayDrawsNewQuests()
	{
		string save = Path.GetTempFileName();
		try
		{
			// An empty JSON object as the save file, so the first start begins with no saved
			// state.
			File.WriteAllText(save, "{}");
			var host = Map(20, yellow: 500, xBreaker: 500, host: new Host(save));
			Do(host, "button ClaimBtn 1");
			// Written to the file so the next Host, reading the same file, finds the rewarded
			// quest.
			DataContainer<Data.Root>.Data.gameData.SaveContext();

			host = new Host(save);
			Assert.Equal(Quest.STATE.REWARDED, DailyQuestManager.DailyQuests.First().State);
			Assert.Equal(1, DailyQuestManager.RewardedCount);
			Assert.Equal("rewarded", Claim(host.World.Rows[0]));

			// Yesterday's quests end: today's are drawn, tracking, and the counters start again.
			PlayerPrefs.SetString("DailyQuest.Date", DateTime.Today.AddDays(-1).ToString("yyyyMMdd"));
			// The stored date is yesterday, so the refresh draws today's quests, clears the
			// rewards and the counters and stores today's date.
			DailyQuestManager.Instance.RefreshDailyQuest();
			Assert.Equal(0, DailyQuestManager.RewardedCount);
			Assert.Equal(0, Record.Quest_YellowPieceCount);
			Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), PlayerPrefs.GetString("DailyQuest.Date"));
		}
		finally
		{
			File.Delete(save);
		}
	}

	[Fact]
	public void TheRefreshTimerShowsTheTimeToTheNextRefresh()
	{
		var host = Map(20);
		Run(0.1f);
		string shown = host.World.Timer.refreshTime.text;
		Assert.Matches(@"^\d\d:\d\d:\d\d$", shown);
		var left = TimeSpan.ParseExact(shown, @"hh\:mm\:ss", null);
		// The shown time is within two seconds of RemainTime, and a refresh is never more than a
		// day away.
		Assert.InRange((DailyQuestManager.RemainTime - left).TotalSeconds, -2, 2);
		Assert.True(DailyQuestManager.RemainTime <= TimeSpan.FromDays(1));
	}

	[Fact]
	public void TheStarterPackShowsFromLevel19Once()
	{
		var host = Map(18);
		// At 18 cleared levels there is no starter pack button and no popup.
		Assert.False(host.World.Overlay.StarterPackButton.activeSelf);
		Assert.Null(Scene.CurrentPopup());

		host = Map(19, keepPopup: true);
		Assert.True(host.World.Overlay.StarterPackButton.activeSelf);
		Assert.Equal("StarterPackPopup", Scene.CurrentPopup().name);
		Do(host, "button close");
		Run(1);
		// After a second the countdown shows more than 70 hours.
		Assert.Matches(@"^7\d:\d\d:\d\d$", host.World.Overlay.StarterPackTime.text);
		Do(host, "map");
		// Reopening the map does not show the popup again; only its button does.
		Assert.Null(Scene.CurrentPopup());
		Do(host, "button StarterPack");
		Assert.Equal("StarterPackPopup", Scene.CurrentPopup().name);
	}

	[Fact]
	public void AfterAStarterPackTheCoinOrSpecialOfferPopupShowsOncePerSession()
	{
		var host = new Host();
		PlayerPrefs.SetInt("StarterPackBuyCount", 1);
		// With 50 coins the coin sale shows, with 51 the special offer: the split lies between
		// these two counts.
		Map(19, coins: 50, host: host, keepPopup: true);
		Assert.False(host.World.Overlay.StarterPackButton.activeSelf);
		Assert.True(host.World.Overlay.CoinsSaleButton.activeSelf);
		Assert.Equal("CoinsSalePackPopup", Scene.CurrentPopup().name);
		Do(host, "button close");
		Map(19, host: host, keepPopup: true);
		// The same Host a second time gets no popup, so it shows once per session.
		Assert.Null(Scene.CurrentPopup());

		host = new Host();
		PlayerPrefs.SetInt("StarterPackBuyCount", 1);
		Map(19, coins: 51, host: host, keepPopup: true);
		Assert.True(host.World.Overlay.SpeicalofferSaleButton.activeSelf);
		Assert.False(host.World.Overlay.CoinsSaleButton.activeSelf);
		Assert.Equal("SpecialOfferPopup", Scene.CurrentPopup().name);

		// Bought a week ago: the three days of hide and the three of the sale's return are over.
		host = new Host();
		PlayerPrefs.SetInt("StarterPackBuyCount", 1);
		PlayerPrefs.SetString("CoinsSaleBuyTime", DateTime.Now.AddDays(-7).ToString("yyyyMMddHHmmss"));
		Map(19, host: host, keepPopup: true);
		// With the buy a week old, neither the sale button nor a popup shows.
		Assert.False(host.World.Overlay.CoinsSaleButton.activeSelf);
		Assert.Null(Scene.CurrentPopup());
	}

	[Fact]
	public void ThePagesSlideOnTheirButtons()
	{
		var host = Map(20);
		var o = host.World.Overlay;
		Assert.Equal(1, o.mainlist.CurrentPage);
		Do(host, "button BtnShop");
		Run(0.6f);
		Assert.Equal(0, o.mainlist.CurrentPage);
		// The store page is page 0, with the content at x 0.
		Assert.Equal(0f, o.mainlist.content.localPosition.x, 3);
		Assert.Equal("BtnShop", o.BottomSlideButton.Current);
		Assert.Equal("$ 0.99", host.World.Store.CoinPrice[0].text);
		Do(host, "button BtnDailyQuest");
		// The slide is not at once: still at 0, then at -20 after 0.8 seconds.
		Assert.Equal(0f, o.mainlist.content.localPosition.x, 3);
		Run(0.8f);
		Assert.Equal(-20f, o.mainlist.content.localPosition.x, 3);
		Assert.Equal("BtnDailyQuest", o.BottomSlideButton.Current);
		// The hover marker sits over the third bottom button, the quests button.
		Assert.Equal(o.BottomSlideButton.buttons[2].transform.localPosition.x, o.BottomSlideButton.hover.localPosition.x, 3);
		Assert.Contains("page quests (tab BtnDailyQuest)", host.Screen());
		Do(host, "button BtnMain");
		Run(0.6f);
		Assert.Equal(1, o.mainlist.CurrentPage);
	}

	[Fact]
	public void GoToLastLevelMovesTheMapAndWaitsForIt()
	{
		var host = Map(20);
		Do(host, "button GoToLastLevel");
		// isMove is static and stays true until the move ends.
		Assert.True(WorldMapSceneHandler.isMove);
		// While the map moves, the other map buttons do nothing.
		Do(host, "button Setting");
		Assert.Null(Scene.CurrentPopup());
		Run(1);
		Assert.False(WorldMapSceneHandler.isMove);
		// After a second the map is at -2 per cleared level: -2 × 20 = -40.
		Assert.Equal(-2f * 20, host.World.Handler.map.localPosition.y, 3);
		Do(host, "button Setting");
		// Once the move is over, Setting opens its popup.
		Assert.Equal("SettingPopup", Scene.CurrentPopup().name);
	}
}
