using System.Linq;
using System.Reflection;
using System.Text;
using PriveLio;
using TMPro;
using UnityEngine;
using static PlayScene;

/// <summary>
/// The store page of the world map and the two sale popups (starter pack, coins sale), built in code as their
/// prefabs would hold them: a row for each shop item, named after the item, with its price text and its buy
/// button (buy_ID); the top tabs; the remove-ads row; the restore button. Also the start's `scroll` and
/// `escape` commands and what the screen shows of them.
/// </summary>
public static class StoreScene
{
	/// <summary>The shop items of each section, in the order of StoreHandler's price texts.</summary>
	public static readonly string[] Bundles = { "babysharksbundle", "belletrosbundle", "daddysharksbundle", "mommysharksbundle" };
	public static readonly string[] Lives = { "heart24hfree", "heart72hfree" };
	public static readonly string[] Coins = { "40coins", "130coins", "240coins", "510coins", "1100coins", "2900coins", "6200coins" };
	static readonly string[] Tabs = { "TabBundles", "TabLives", "TabCoins" };

	/// <summary>A row that sells a shop item: named after it, with its price text and buy button.</summary>
	static TextMeshPro Row(GameObject section, string id, GameObject page)
	{
		var row = Child(section, id);
		row.AddComponent<StoreItem>();
		Button(row, "buy_" + id, page, "OnClickStoreItem");
		return Child<TextMeshPro>(row, "price");
	}

	/// <summary>The store page under the world map's pages: three sections down a scroll of 30 with a view of 10.</summary>
	public static StoreHandler BuildStore(GameObject parent)
	{
		var page = Child(parent, "ContentShop");
		var store = page.AddComponent<StoreHandler>();
		store.cam = Child<Camera>(page, "Camera");
		store.coin = Child<TextMeshPro>(page, "coin");
		store.scroll = Child<tk2dUIScrollableArea>(page, "scroll");
		store.scroll.ContentLength = 30;
		store.scroll.VisibleAreaLength = 10;
		store.bundlesPos = Child(page, "bundles").transform;
		store.livesPos = Child(page, "lives").transform;
		store.livesPos.localPosition = new Vector3(0, -8, 0);
		store.coinPos = Child(page, "coins").transform;
		store.coinPos.localPosition = new Vector3(0, -16, 0);
		store.BundlePrice = Bundles.Select(id => Row(store.bundlesPos.gameObject, id, page)).ToArray();
		store.LivesPrice = Lives.Select(id => Row(store.livesPos.gameObject, id, page)).ToArray();
		store.CoinPrice = Coins.Select(id => Row(store.coinPos.gameObject, id, page)).ToArray();
		store.AdFreePrice = Row(page, "adsfree", page);
		store.removeAds = store.AdFreePrice.transform.parent.gameObject;
		store.removeAdsDisable = Child(page, "removeAdsDisable");
		string[] clicks = { "OnClickBundlesBtn", "OnClickLivesBtn", "OnClickCoinBtn" };
		store.topButtons = new System.Collections.Generic.List<GameObject>();
		for (int i = 0; i < Tabs.Length; i++)
		{
			var tab = Button(page, Tabs[i], page, clicks[i]).gameObject;
			Child(tab, "on");
			Child(tab, "off");
			store.topButtons.Add(tab);
		}
		var restore = Button(page, "restore", page, "OnClickRestore").gameObject;
		typeof(StoreHandler).GetField("restoreBtn", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(store, restore);
		return store;
	}

	/// <summary>A sale popup's view, inactive until Scene opens it, with its buy and close buttons.</summary>
	static GameObject Popup<T>(string name, out T handler) where T : MonoBehaviour
	{
		var view = new GameObject(name);
		view.SetActive(false);
		handler = view.AddComponent<T>();
		Button(view, "buy", view, "OnClickBuy");
		Button(view, "close", view, "OnClickClose");
		return view;
	}

	static string Price(string id)
	{
		return "$ " + Context.UncleBill.GetShopItemByID(id).price;
	}

	/// <summary>Registers the starter pack popup (under both names that the world map opens it by) and the coins sale popup.</summary>
	public static void RegisterPopups()
	{
		foreach (var name in new[] { "StarterPackPopup", "StarterPackBPopup" })
		{
			StarterPackPopupHandler starter;
			var view = Popup(name, out starter);
			starter.timerText = Child<TextMeshPro>(view, "timer");
			starter.OriginPrice = Child<TextMeshPro>(view, "originPrice");
			starter.OriginPrice.text = "$ 9.99";
			starter.SalePrice = Child<TextMeshPro>(view, "salePrice");
			starter.SalePrice.text = Price("startersbundle");
			Scene.Register(name, view);
		}
		CoinsSalePackPopupHandler sale;
		var coins = Popup("CoinsSalePackPopup", out sale);
		sale.timerText = Child<TextMeshPro>(coins, "timer");
		Child<TextMeshPro>(coins, "price").text = Price("coinsalebundle");
		Scene.Register("CoinsSalePackPopup", coins);
	}

	static string Texts(TextMeshPro[] prices, string[] ids)
	{
		return string.Join(", ", ids.Select((id, i) => id + " " + prices[i].text));
	}

	/// <summary>What the store page shows (when it is the page on the world map) and the open sale popup.</summary>
	public static void Describe(StoreHandler store, bool shown, StringBuilder sb)
	{
		if (shown)
		{
			int tab = store.topButtons.FindIndex(t => t.transform.Find("on").gameObject.activeSelf);
			sb.AppendLine(string.Format("store: coins {0}, tab {1}, scroll {2:F2}, remove ads {3}, restore {4}", store.coin.text == "" ? "-" : store.coin.text,
				tab < 0 ? "-" : Tabs[tab], store.scroll.Value, store.removeAds.activeSelf ? store.AdFreePrice.text : "bought",
				store.transform.Find("restore").gameObject.activeSelf ? "shown" : "hidden"));
			sb.AppendLine("bundles: " + Texts(store.BundlePrice, Bundles));
			sb.AppendLine("lives: " + Texts(store.LivesPrice, Lives));
			sb.AppendLine("coins: " + Texts(store.CoinPrice, Coins));
		}
		var popup = Scene.CurrentPopup();
		if (popup != null && popup.GetComponent<StarterPackPopupHandler>() != null)
		{
			var starter = popup.GetComponent<StarterPackPopupHandler>();
			sb.AppendLine(string.Format("starter pack: ends in {0}, {1} (was {2})", starter.timerText.text, starter.SalePrice.text, starter.OriginPrice.text));
		}
		if (popup != null && popup.GetComponent<CoinsSalePackPopupHandler>() != null)
			sb.AppendLine(string.Format("coins sale: ends in {0}, {1}", popup.GetComponent<CoinsSalePackPopupHandler>().timerText.text,
				popup.transform.Find("price").GetComponent<TextMeshPro>().text));
		if (Scene.IsLocked)
			sb.AppendLine("screen locked: " + Scene.LockMessage);
	}

	/// <summary>
	/// The start's commands of the store: `scroll V` drags the store page's scroll to V (0 top, 1 bottom) and runs a
	/// frame; `escape` is the back key: the popup on top, else the world map's overlay, hears OnEscape. Null for
	/// another command.
	/// </summary>
	public static string Execute(Host host, string[] words)
	{
		float value;
		if (words.Length == 2 && words[0] == "scroll" && host.World.IsOpen
			&& float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) && value >= 0 && value <= 1)
		{
			host.World.Store.scroll.Value = value;
			Engine.Step(0);
			return host.Screen();
		}
		if (words.Length == 1 && words[0] == "escape")
		{
			var popup = Scene.CurrentPopup();
			if (popup != null)
				popup.SendMessage("OnEscape");
			else if (host.World.IsOpen)
				host.World.Overlay.SendMessage("OnEscape");
			Engine.Step(0);
			return host.Screen();
		}
		return null;
	}
}
