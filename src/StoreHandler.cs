/*
 * Drives the store page: it shows the coin balance, fills price labels, handles purchase and
 * restore taps, and keeps three section tabs in step with the scroll position. Start works out the
 * scroll value at which each section begins, and Update compares the live scroll value against
 * those every frame to light one tab. OnEnterPage refreshes the ad-free buttons, fills prices from
 * the shop catalog and jumps to the bundles section. The label arrays are read by index alongside
 * the id arrays and the price tables, so a label array must not be longer than either of them.
 */
using UnityEngine;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.Flow;
using PriveLio.Languages;
using PriveLio.ResourceManagement;

public class StoreHandler : MonoBehaviour {

	public Camera cam;
	public TMPro.TextMeshPro coin;

	public tk2dUIScrollableArea scroll;
	public Transform bundlesPos;
	public Transform livesPos;
	public Transform coinPos;
	public GameObject removeAds;
	public GameObject removeAdsDisable;
	public List<GameObject> topButtons;

	/// <summary>
	/// Scroll values at which each tab's section starts. They are set once in InitScrollPercent.
	/// </summary>
	private float bundlesPer;
	private float livesPer;
	private float coinPer;

	/// <summary>
	/// Shop ids listed in the same order as the BundlePrice labels; label i shows the price of id
	/// i.
	/// </summary>
	string[] BundlesBuyTitle = new string[]
	{
		"babysharksbundle",         
		"belletrosbundle",
		"daddysharksbundle",
		"mommysharksbundle"
	};

	string[] LiveBuyTitle = new string[]
	{
		"heart24hfree",
		"heart72hfree"
	};
	
	string[] CoinBuyTitle = new string[]
	{
		"40coins",
		"130coins",
		"240coins",
		"510coins",
		"1100coins",
		"2900coins",
		"6200coins",
	};

	public TMPro.TextMeshPro[] BundlePrice;
	public TMPro.TextMeshPro[] LivesPrice;
	public TMPro.TextMeshPro[] CoinPrice;
	public TMPro.TextMeshPro AdFreePrice;

	[SerializeField]
	private GameObject restoreBtn;

	/// <summary>
	/// Fixed price strings for each locale, listed in the same order as the matching label arrays.
	/// Only LocalSetNationalPrice reads them.
	/// </summary>
	string[] Default_Price_Bundle = new string[]
	{
		"$ 1.99",
		"$ 6.99",
		"$ 15.99",
		"$ 26.99",
	};

	string[] VN_Price_Bundle = new string[]
	{
		"22,000",
		"99,000",
		"199,000",
		"399,000",
	};

	string[] IDR_Price_Bundle = new string[]
	{
		"18,000",
		"64,000",
		"125,000",
		"245,000",
	};

	string[] THB_Price_Bundle = new string[]
	{
		"45.9",
		"159",
		"369",
		"620",
	};

	string[] BRL_Price_Bundle = new string[]
	{
		"5.90",
		"19.90",
		"44.90",
		"79.90",
	};


	string[] Default_Price_Live = new string[]
	{
		"$ 3.99",
		"$ 6.99",
	};

	string[] VN_Price_Live = new string[]
	{
		"39,900",
		"89,900",
	};

	string[] IDR_Price_Live = new string[]
	{
		"37,000",
		"64,000",
	};

	string[] THB_Price_Live = new string[]
	{
		"89.9",
		"149",
	};

	string[] BRL_Price_Live = new string[]
	{
		"9.90",
		"19.90",
	};

	string[] Default_Price_Coin = new string[]
	{
		"$ 0.99",
		"$ 2.99",
		"$ 4.99",
		"$ 9.99",
		"$ 19.99",
		"$ 49.99",
		"$ 99.99",
	};

	string[] VN_Price_Coin = new string[]
	{
		"13,900",
		"38,900",
		"69,900",
		"129,000",
		"289,000",
		"688,000",
		"1,299,000",
	};

	string[] IDR_Price_Coin = new string[]
	{
		"8,900",
		"27,900",
		"44,900",
		"89,900",
		"179,000",
		"449,000",
		"922,000",
	};

	string[] THB_Price_Coin = new string[]
	{
		"19.9",
		"59.9",
		"119.9",
		"229.9",
		"454.9",
		"1149.9",
		"2299.9",
	};

	string[] BRL_Price_Coin = new string[]
	{
		"2.90",
		"7.90",
		"13.90",
		"25.90",
		"49.90",
		"149.90",
		"289.90",
	};


	string Default_Price_AdFree = "$ 1.99";
	string VN_Price_AdFree = "25,900";
	string IDR_Price_AdFree = "18,000";
	string THB_Price_AdFree = "45.9";
	string BRL_Price_AdFree = "4.90";

	public void LocalSetNationalPrice()
	{
		string[] INDBundle;
		string[] INDLive;
		string[] INDCoin;
		string INDAdFree;

		// BR, ID, TH and VN each select their own set of tables, FI takes the catalog path, and
		// any other id uses the Default tables.
		string UserLocaleID = NativeInterface.GetCurrentLocaleID();

		if (UserLocaleID == "BR") {
			INDBundle = BRL_Price_Bundle;
			INDLive = BRL_Price_Live;
			INDCoin = BRL_Price_Coin;
			INDAdFree = BRL_Price_AdFree;
		}
		else if(UserLocaleID == "ID") {
			INDBundle = IDR_Price_Bundle;
			INDLive = IDR_Price_Live;
			INDCoin = IDR_Price_Coin;
			INDAdFree = IDR_Price_AdFree;
		}
		else if(UserLocaleID == "TH") {
			INDBundle = THB_Price_Bundle;
			INDLive = THB_Price_Live;
			INDCoin = THB_Price_Coin;
			INDAdFree = THB_Price_AdFree;
		}
		else if(UserLocaleID == "VN") {
			INDBundle = VN_Price_Bundle;
			INDLive = VN_Price_Live;
			INDCoin = VN_Price_Coin;
			INDAdFree = VN_Price_AdFree;
		}
		else if(UserLocaleID == "FI" ) {
			Finland_SetNationalPrice();
			// This returns so that the table loops below do not overwrite the prices from the
			// catalog.
			return;
		}
		else {
			INDBundle = Default_Price_Bundle;
			INDLive = Default_Price_Live;
			INDCoin = Default_Price_Coin;
			INDAdFree = Default_Price_AdFree;
		}

		// Tables are indexed by label position, so a label array longer than its table throws
		// IndexOutOfRangeException.
		for(int i = 0; i < CoinPrice.Length; i++) {
			{

				CoinPrice[i].text = INDCoin[i];
			}
		}

		for (int i = 0; i < BundlePrice.Length; i++) {
			BundlePrice[i].text = INDBundle[i];
			
		}

		for(int i = 0; i < LivesPrice.Length; i++) {
			LivesPrice[i].text = INDLive[i];
		}

		AdFreePrice.text = INDAdFree;
	}

	public void Finland_SetNationalPrice()
	{
		string dollarPrefix = "$ ";
		for(int i = 0; i < CoinPrice.Length; i++) {
			{
				string ItemID = CoinBuyTitle[i];
				// This expects both Context.UncleBill and the shop item to exist, because both
				// results are used directly.
				string serverPrice = Context.UncleBill.GetShopItemByID(ItemID).GetServerPrice();
				// With no server price, the catalog price gets a dollar prefix; for example, a
				// price of 2.99 shows as "$ 2.99". Otherwise the server string is shown with any ₩
				// character removed.
				if(serverPrice.Equals(string.Empty))
				{
					CoinPrice[i].text = dollarPrefix + Context.UncleBill.GetShopItemByID(ItemID).price;
				}
				else {
					string endStr = serverPrice.Replace ("₩", string.Empty);
					CoinPrice[i].text = endStr;
					UnityEngine.Debug.Log("price :" + ItemID + endStr);
				}
			}
		}
		
		for (int i = 0; i < BundlePrice.Length; i++) {

			string ItemID = BundlesBuyTitle[i];
			string serverPrice = Context.UncleBill.GetShopItemByID(ItemID).GetServerPrice();
			if(serverPrice.Equals(string.Empty))
			{
				BundlePrice[i].text = dollarPrefix + Context.UncleBill.GetShopItemByID(ItemID).price;;
			}
			else {
				string endStr = serverPrice.Replace ("₩", string.Empty);
				BundlePrice[i].text = endStr;
				UnityEngine.Debug.Log("price :" + ItemID + endStr);
			}
			
		}
		
		for(int i = 0; i < LivesPrice.Length; i++) {
			string ItemID = LiveBuyTitle[i];
			string serverPrice = Context.UncleBill.GetShopItemByID(ItemID).GetServerPrice();
			if(serverPrice.Equals(string.Empty))
			{
				LivesPrice[i].text = dollarPrefix + Context.UncleBill.GetShopItemByID(ItemID).price;
			}
			else {
				string endStr = serverPrice.Replace ("₩", string.Empty);
				LivesPrice[i].text = endStr;
				UnityEngine.Debug.Log("price :" + ItemID + endStr);
			}
			
			
		}

		// The ad-free item follows the same rule as the loops, using the fixed id "adsfree".
		string adsCheck = Context.UncleBill.GetShopItemByID("adsfree").GetServerPrice();
		if(adsCheck.Equals(string.Empty))
		{
			AdFreePrice.text = dollarPrefix + Context.UncleBill.GetShopItemByID("adsfree").price;
		}
		else {
			string endStr = adsCheck.Replace ("₩", string.Empty);
			AdFreePrice.text = endStr;
			UnityEngine.Debug.Log("price :adsfree" + endStr);
		}
	}

	/// <summary>
	/// Same rule as Finland_SetNationalPrice for every locale: each label shows the server price
	/// when there is one, and otherwise the prefixed catalog price. OnEnterPage uses this path.
	/// </summary>
	public void ServerSetNationalPrice()
	{
		string dollarPrefix = "$ ";
		string UserLocaleID = NativeInterface.GetCurrentLocaleID();

		for(int i = 0; i < CoinPrice.Length; i++) {
			{
				string ItemID = CoinBuyTitle[i];
				string serverPrice = Context.UncleBill.GetShopItemByID(ItemID).GetServerPrice();
				if(serverPrice.Equals(string.Empty))
				{
					CoinPrice[i].text = dollarPrefix + Context.UncleBill.GetShopItemByID(ItemID).price;
				}
				else {
					string endStr = serverPrice.Replace ("₩", string.Empty);
					CoinPrice[i].text = endStr;
					UnityEngine.Debug.Log("price :" + ItemID + endStr);
				}
			}
		}
		
		for (int i = 0; i < BundlePrice.Length; i++) {

			string ItemID = BundlesBuyTitle[i];
			string serverPrice = Context.UncleBill.GetShopItemByID(ItemID).GetServerPrice();
			if(serverPrice.Equals(string.Empty))
			{
				BundlePrice[i].text = dollarPrefix + Context.UncleBill.GetShopItemByID(ItemID).price;;
			}
			else {
				string endStr = serverPrice.Replace ("₩", string.Empty);
				BundlePrice[i].text = endStr;
				UnityEngine.Debug.Log("price :" + ItemID + endStr);
			}
			
		}
		
		for(int i = 0; i < LivesPrice.Length; i++) {
			string ItemID = LiveBuyTitle[i];
			string serverPrice = Context.UncleBill.GetShopItemByID(ItemID).GetServerPrice();
			if(serverPrice.Equals(string.Empty))
			{
				LivesPrice[i].text = dollarPrefix + Context.UncleBill.GetShopItemByID(ItemID).price;
			}
			else {
				string endStr = serverPrice.Replace ("₩", string.Empty);
				LivesPrice[i].text = endStr;
				UnityEngine.Debug.Log("price :" + ItemID + endStr);
			}
			
			
		}

		string adsCheck = Context.UncleBill.GetShopItemByID("adsfree").GetServerPrice();
		if(adsCheck.Equals(string.Empty))
		{
			AdFreePrice.text = dollarPrefix + Context.UncleBill.GetShopItemByID("adsfree").price;
		}
		else {
			string endStr = adsCheck.Replace ("₩", string.Empty);
			AdFreePrice.text = endStr;
			UnityEngine.Debug.Log("price :adsfree" + endStr);
		}
	}

	void Awake()
	{
	}

	// Use this for initialization
	void Start () {
		InitScrollPercent ();
		// The restore button is shown only when the store type is AppleStore.
		restoreBtn.SetActive(Context.BMPlatform.storeType == PlatformContext.StoreType.AppleStore);
	}

	void Update() {
		UpdateTopButton ();
	}

	void UpdateAdsfree()
	{
		// Owning any ad-free item swaps the purchase button for its disabled version.
		int itemCount = Wallet.GetItemCount("adsfree");
		if(itemCount > 0)
		{
			removeAds.SetActive(false);
			removeAdsDisable.SetActive(true);
		}
		else{
			removeAds.SetActive(true);
			removeAdsDisable.SetActive(false);
		}
	}

	public void	OnEnterPage()
	{
		UpdateAdsfree();
		ServerSetNationalPrice();
		OnClickBundlesBtn ();
	}

	void SetCurrentCoin() {
		int count = Wallet.GetItemCount ("coin");

		// The coin label counts up to the current balance over 0.5 s.
		TextMeshEx.IncreaseNumberWithAnimation (coin, count, 0.5f, null);
	}
	void OnClickStoreItem(tk2dUIItem item) {
		Debugger.Assert (item != null, "StorePopupHandler.OnClickStoreItem : item is null");

		// The product comes from the StoreItem on the tapped item's parent, so each button must
		// sit directly under one.
		StoreItem store = item.transform.parent.GetComponent<StoreItem> ();
		string storeName = store.GetStoreName ();

		if(Context.UncleBill == null)
		{
			UnityEngine.Debug.Log("UncleBill is null");
			return;
		}
		
		ShopItem shopItem = Context.UncleBill.GetShopItemByID(storeName);
		Debugger.Assert (store != null, "shopitem not found : " + item.transform.parent.name);
		UnityEngine.Debug.Log ("shopItem : " + shopItem);
		
		// The screen stays locked until the purchase callback runs, and the callback unlocks it
		// whether the purchase succeeded or failed.
		Scene.Lock (true, "Loading...");
		Store.UncleBill.AskForBuy (shopItem.GetPriceID (), shopItem.consumable, (success) => {
			Scene.Unlock();
			if(success) {
				// Every reward entry of the item is granted with the "iap" tag, and the wallet is
				// then saved once.
				for (int i = 0; i < shopItem.rewards.Length; i++) {
					Wallet.Gain(shopItem.rewards[i].itemId, shopItem.rewards[i].count, "iap");

				}
				Wallet.Save();

				SetCurrentCoin ();

				// After any successful purchase, an active banner is turned off and the ad manager
				// is stopped.
				if( BannerAnchor.BannerActive ) {
					BannerAnchor.BannerActive = false;
					Context.AdManager.Stop();
				}
			}
		});
		
		UpdateAdsfree();
		
		BMSoundHelper.Play ("button_click", false, 1.0f);
	}
	

	void OnClickRestore(tk2dUIItem item) {
		if(Context.UncleBill == null)
		{
			UnityEngine.Debug.Log("UncleBill is null");
			return;
		}
		
		Scene.Lock (true, "Loading...");
		Store.UncleBill.RestoreAllPurchases ((string[] items) => {
			Scene.Unlock ();
			if (items != null) {
				foreach (string itemID in items) {
					ShopItem shopItem = Context.UncleBill.GetShopItemByPriceID (itemID);
					// Items that are consumable or not found are skipped. A restored package is
					// granted again only when its first reward item is missing or at zero, so
					// restoring again does not stack rewards.
					if (shopItem != null && shopItem.consumable == false) {
						ShopItem.Package reward = shopItem.rewards [0];
						InventoryItem item_inventory = Wallet.Get (reward.itemId);
						if (item_inventory == null || item_inventory.count == 0) {
							Wallet.Gain (shopItem, "restore");
							Wallet.Save();
						}
					} else {
						UnityEngine.Debug.Log ("UncleBill.UpdateInventory Skipping Item : " + itemID);
					}
				}
			}
			// The restored flag is set once the callback runs, even when no items came back.
			PlayerPrefs.SetInt ("PriveLioPlatform.UncleBill.Restored", 1);
		});
		
		UpdateAdsfree();
	}

	void InitScrollPercent() {
		// Abs uses each section's vertical distance from the content origin, whichever sign its y
		// has.
		float livesY = Mathf.Abs (livesPos.localPosition.y);
		float coinY = Mathf.Abs (coinPos.localPosition.y);

		this.bundlesPer = 0;
		// For example, lives at y -800, a visible length of 1000 and a content length of 4000 give
		// (800 + 550) / 4000 = 0.3375.
		this.livesPer = (livesY + scroll.VisibleAreaLength * 0.55f) / scroll.ContentLength;
		this.coinPer = (coinY + scroll.VisibleAreaLength * 0.55f)  / scroll.ContentLength;
	}

	void UpdateTopButton() {
		float scrollPer = scroll.Value;
		// This assumes livesPer is less than coinPer, so the ranges are [0, livesPer) for tab 0,
		// [livesPer, coinPer) for tab 1, and the rest for tab 2.
		if (scrollPer < livesPer) {
			ActivateTopButton(0);
		}
		else if (scrollPer < coinPer) {
			ActivateTopButton(1);
		}
		else {
			ActivateTopButton(2);
		}
	}
	
	void ActivateTopButton(int index) {
		// Every button is switched off before one is switched on, so exactly one tab shows as
		// active. Each button needs "on" and "off" children, and index must be below
		// topButtons.Count.
		for (int i = 0; i<topButtons.Count; i++) {
			topButtons[i].transform.Find("on").gameObject.SetActive(false);
			topButtons[i].transform.Find("off").gameObject.SetActive(true);
		}
		topButtons[index].transform.Find("on").gameObject.SetActive(true);
		topButtons[index].transform.Find("off").gameObject.SetActive(false);
	}
	
	public void OnClickBundlesBtn() {
		ActivateTopButton (0);
		scroll.Value = bundlesPer;
	}

	public void OnClickLivesBtn() {
		ActivateTopButton (1);
		// Scrolling to exactly livesPer fails the first test in UpdateTopButton and passes the
		// second, so the next frame keeps tab 1 lit. The same holds for coinPer and tab 2.
		scroll.Value = livesPer;
	}

	public void OnClickCoinBtn() {
		ActivateTopButton (2);
		scroll.Value = coinPer;
	}
}
