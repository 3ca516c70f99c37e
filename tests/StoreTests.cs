using System;
using System.IO;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The store page and the two sale popups, run through the start; billing pays only where a test says so.</summary>
public class StoreTests
{
	static Data.Record Record
	{
		get { return DataContainer<Data.Root>.Data.gameData.record; }
	}

	/// <summary>A start on the world map's store page.</summary>
	static Host Shop(Host host = null)
	{
		host = host ?? new Host();
		Do(host, "button BtnShop");
		Run(0.6f);
		return host;
	}

	static string Tab(StoreHandler store)
	{
		return store.topButtons.Single(t => t.transform.Find("on").gameObject.activeSelf).name;
	}

	static bool Logged(string screen, string line)
	{
		return screen.Split('\n').Contains("log: " + line);
	}

	[Fact]
	public void OpeningTheStoreShowsTheCataloguePricesTheRemoveAdsButtonAndTheFirstTab()
	{
		var host = Shop();
		var store = host.World.Store;
		var texts = store.BundlePrice.Concat(store.LivesPrice).Concat(store.CoinPrice).Append(store.AdFreePrice);
		var ids = StoreScene.Bundles.Concat(StoreScene.Lives).Concat(StoreScene.Coins).Append("adsfree");
		Assert.Equal(ids.Select(id => "$ " + Context.UncleBill.GetShopItemByID(id).price), texts.Select(t => t.text));
		Assert.Equal("$ 0.99", store.CoinPrice[0].text);
		Assert.True(store.removeAds.activeSelf && !store.removeAdsDisable.activeSelf);
		Assert.Equal("TabBundles", Tab(store));
		Assert.Contains("remove ads $ 1.99", host.Screen());

		// Opened again after a scroll, it is back on the first tab; with adsfree owned the button is disabled.
		Do(host, "scroll 0.9");
		Assert.Equal("TabCoins", Tab(store));
		Wallet.Gain("adsfree", 1, "test");
		Do(host, "button BtnMain");
		Run(0.6f);
		Shop(host);
		Assert.Equal(0f, store.scroll.Value);
		Assert.Equal("TabBundles", Tab(store));
		Assert.True(!store.removeAds.activeSelf && store.removeAdsDisable.activeSelf);
		Assert.Contains("remove ads bought", host.Screen());
	}

	[Fact]
	public void TheTabsFollowTheScrollAndEachTabScrollsToItsSection()
	{
		var host = Shop();
		var store = host.World.Store;
		// Sections at 0, 8 and 16 of 30, view 10: lives from (8 + 5.5) / 30, coins from (16 + 5.5) / 30.
		Do(host, "scroll 0.44");
		Assert.Equal("TabBundles", Tab(store));
		Do(host, "scroll 0.46");
		Assert.Equal("TabLives", Tab(store));
		Do(host, "scroll 0.72");
		Assert.Equal("TabCoins", Tab(store));

		Do(host, "button TabLives");
		Assert.Equal(13.5f / 30, store.scroll.Value, 4);
		Assert.Equal("TabLives", Tab(store));
		Do(host, "button TabCoins");
		Assert.Equal(21.5f / 30, store.scroll.Value, 4);
		Assert.Equal("TabCoins", Tab(store));
		Do(host, "button TabBundles");
		Assert.Equal(0f, store.scroll.Value);
		Assert.Equal("TabBundles", Tab(store));

		Assert.StartsWith("unknown command", Do(host, "scroll 1.5"));
	}

	[Fact]
	public void BuyingLocksAsksBillingAndCreditsTheRewardsOnlyWhenPaid()
	{
		string save = Path.GetTempFileName();
		try
		{
			File.WriteAllText(save, "{}");
			var host = Shop(new Host(save));
			var store = host.World.Store;

			// Unpaid, the stand-in's answer: locked while billing answers, then unlocked with nothing credited.
			store.transform.Find("coins/510coins/buy_510coins").GetComponent<tk2dUIItem>().SimulateClick();
			Assert.Equal("Loading...", Scene.LockMessage);
			Assert.Contains("screen locked: Loading...", host.Screen());
			string screen = Do(host, "wait 0.1");
			Assert.True(Logged(screen, "billing: 510coins unpaid"));
			Assert.False(Scene.IsLocked);
			Assert.Equal(0, Wallet.GetItemCount("coin"));
			Assert.DoesNotContain("Wallet.coin", File.ReadAllText(save));

			// Paid, in a test only: every reward, saved, and the store's coins count up.
			UncleBill.PayNextPurchaseForTest();
			Assert.True(Logged(Do(host, "button buy_daddysharksbundle"), "billing: daddysharksbundle paid (test)"));
			Assert.False(Scene.IsLocked);
			foreach (var reward in Context.UncleBill.GetShopItemByID("daddysharksbundle").rewards)
				Assert.Equal(reward.count, Wallet.GetItemCount(reward.itemId));
			Assert.Contains("\"Wallet.coin\"", File.ReadAllText(save));
			Run(0.6f);
			Assert.Equal("1000", store.coin.text);

			// The test's answer is for one purchase: the next is unpaid again.
			Do(host, "button buy_40coins");
			Assert.Equal(1000, Wallet.GetItemCount("coin"));
		}
		finally
		{
			File.Delete(save);
		}
	}

	[Fact]
	public void RestoringGivesBackOnlyNonConsumablesTheWalletLacks()
	{
		Assert.StartsWith("no button restore", Do(Shop(), "button restore"));

		Context.BMPlatform.storeType = PlatformContext.StoreType.AppleStore;
		try
		{
			var host = Shop();
			// The stand-in restores nothing.
			Assert.True(Logged(Do(host, "button restore"), "billing: restore 0 item(s)"));
			Assert.Equal(1, PlayerPrefs.GetInt("PriveLioPlatform.UncleBill.Restored"));
			Assert.Equal(0, Wallet.GetItemCount("adsfree"));

			UncleBill.RestoreNextForTest("40coins", "adsfree", "nosuchitem");
			string screen = Do(host, "button restore");
			Assert.True(Logged(screen, "UncleBill.UpdateInventory Skipping Item : 40coins"));
			Assert.True(Logged(screen, "UncleBill.UpdateInventory Skipping Item : nosuchitem"));
			Assert.Equal(1, Wallet.GetItemCount("adsfree"));
			Assert.Equal(0, Wallet.GetItemCount("coin"));

			UncleBill.RestoreNextForTest("adsfree");
			Do(host, "button restore");
			Assert.Equal(1, Wallet.GetItemCount("adsfree"));
		}
		finally
		{
			Context.BMPlatform.storeType = PlatformContext.StoreType.GooglePlay;
		}
	}

	[Fact]
	public void TheStarterPackPopupCountsDownBuysClosesAndHidesItsButtonWhenPaid()
	{
		var host = new Host();
		Record.CurrentClearLevel = 19;
		Do(host, "map");
		var button = host.World.Overlay.StarterPackButton;
		Assert.Equal("StarterPackPopup", Scene.CurrentPopup().name);
		Assert.Matches(@"starter pack: ends in 7\d:\d\d:\d\d, \$ 1\.99", Do(host, "wait 0.1"));

		// Unpaid: the popup closes and the offer stays.
		Do(host, "button buy");
		Assert.Null(Scene.CurrentPopup());
		Assert.True(button.activeSelf);
		Assert.Equal(0, Wallet.GetItemCount("coin"));

		// Close and escape close it.
		Do(host, "button StarterPack");
		Do(host, "button close");
		Assert.Null(Scene.CurrentPopup());
		Do(host, "button StarterPack");
		Do(host, "escape");
		Assert.Null(Scene.CurrentPopup());

		// Paid: the rewards, the button hidden, the buy counted.
		Do(host, "button StarterPack");
		UncleBill.PayNextPurchaseForTest();
		string screen = Do(host, "button buy");
		Assert.True(Logged(screen, "analytics: StarterPackBGColor 1"));
		Assert.Null(Scene.CurrentPopup());
		Assert.False(button.activeSelf);
		Assert.Equal(300, Wallet.GetItemCount("coin"));
		Assert.Equal(1, PlayerPrefs.GetInt("StarterPackBuyCount"));
	}

	[Fact]
	public void TheCoinsSalePopupEndsTwoDaysAfterItsFirstViewBuysClosesAndHidesItsButtonWhenPaid()
	{
		var host = new Host();
		PlayerPrefs.SetInt("StarterPackBuyCount", 1);
		Record.CurrentClearLevel = 19;
		Do(host, "map");
		Assert.Equal("CoinsSalePackPopup", Scene.CurrentPopup().name);
		Do(host, "escape");
		Assert.Null(Scene.CurrentPopup());

		// A first view with no end time stored sets it two days on; past 24 hours the hours run on.
		PlayerPrefs.SetString("CoinsSaleEndTime", "NONE");
		Do(host, "button CoinsSale");
		var end = DateTime.ParseExact(PlayerPrefs.GetString("CoinsSaleEndTime"), "yyyyMMddHHmmss", null);
		Assert.InRange((end - DateTime.Now).TotalHours, 47.9, 48);
		Assert.Matches(@"coins sale: ends in 4[78]:\d\d:\d\d, \$ 2\.99", host.Screen());
		PlayerPrefs.SetString("CoinsSaleEndTime", DateTime.Now.AddHours(27).AddMinutes(5).ToString("yyyyMMddHHmmss"));
		Assert.Contains("ends in 27:04:", Do(host, "wait 1.1"));

		// Unpaid: closes, the button stays; close closes it.
		Do(host, "button buy");
		Assert.Null(Scene.CurrentPopup());
		Assert.True(host.World.Overlay.CoinsSaleButton.activeSelf);
		Do(host, "button CoinsSale");
		Do(host, "button close");
		Assert.Null(Scene.CurrentPopup());

		// Paid: the coins, the button hidden, the buy counted.
		Do(host, "button CoinsSale");
		UncleBill.PayNextPurchaseForTest();
		Do(host, "button buy");
		Assert.Null(Scene.CurrentPopup());
		Assert.False(host.World.Overlay.CoinsSaleButton.activeSelf);
		Assert.Equal(500, Wallet.GetItemCount("coin"));
		Assert.Equal(1, PlayerPrefs.GetInt("CoinsSaleBuyCount"));
		Assert.NotEqual("NONE", PlayerPrefs.GetString("CoinsSaleBuyTime", "NONE"));
	}
}
