/*
 * Runs a starter-pack sale popup: it shows a live countdown to a sale end time kept in
 * PlayerPrefs, and runs an in-app purchase that grants the pack's rewards. The end time and
 * background type are created and saved on first read, so later sessions reuse them. The
 * background type picks which popup gets closed: "BG_TYPE_2" closes "StarterPackBPopup", and any
 * other value closes "StarterPackPopup". A successful purchase stores its time, raises a purchase
 * count and logs the background variant.
 */
using PriveLio;
using TMPro;
using UnityEngine;

public class StarterPackPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
	public TextMeshPro timerText;
	public TextMeshPro OriginPrice;
	public TextMeshPro SalePrice;
	
	private System.DateTime SaleEndTime {
		
		// On the first read the end time is set to now plus three days and saved as a timestamp
		// string. Later reads parse that stored string, so the deadline stays fixed.
		get { string format = "yyyyMMddHHmmss";
			  string saleEndTimeString = PlayerPrefs.GetString("StarterPackEndTime", "NONE");
			  if (saleEndTimeString == "NONE")
			  {
				  saleEndTimeString = System.DateTime.Now.AddDays(3).ToString(format);
				  PlayerPrefs.SetString("StarterPackEndTime", saleEndTimeString);
				  PlayerPrefs.Save();
			  }
			  
			  // Seeds the background type the same way GetStarterBgType does, so both paths save
			  // the same default.
			  string bgType = PlayerPrefs.GetString("StarterPackBG", "NONE");
			  if (bgType == "NONE")
			  {
				  bgType = "BG_TYPE_1";
				  PlayerPrefs.SetString("StarterPackBG", bgType);
				  PlayerPrefs.Save();
			  }
			  
			  return System.DateTime.ParseExact(saleEndTimeString, format,null);
		}
	}
	
	
	// Use this for initialization
	void Awake () {
	
		Director.InspectPublicField(this);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// This reads and parses PlayerPrefs on every frame rather than caching the end time.
		System.TimeSpan leftTime = SaleEndTime - System.DateTime.Now;

		// Days are folded into the hour field, so 2 days, 5 hours, 3 minutes and 9 seconds shows
		// as "53:03:09".
		timerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", leftTime.Hours+leftTime.Days*24, leftTime.Minutes, leftTime.Seconds);
	}

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		BMSoundHelper.Play("popup");
		// Stores when the popup was last shown, in the same timestamp format as the sale end time.
		PlayerPrefs.SetString("StarterPackPopupSawTime", System.DateTime.Now.ToString("yyyyMMddHHmmss"));
		PlayerPrefs.Save();
	}

	public void OnLeavePopup()
	{
	}
	
	
	void OnClickBuy()
	{
		BMSoundHelper.Play("button_click");
		
		ShopItem item = PriveLio.Context.UncleBill.GetShopItemByID("startersbundle");
		Scene.Lock("Loading...");
		// The screen stays locked until the store callback runs. The callback unlocks it first,
		// whether the purchase succeeded or failed.
		PriveLio.Store.UncleBill.AskForBuy(item.GetPriceID(), item.consumable, delegate (bool success)
		                                   {
			                                   Scene.Unlock();
			                                   if(success)
			                                   {
				                                   // Each reward entry is granted with the "iap"
				                                   // source, and the wallet is saved once after the
				                                   // loop.
				                                   for (int reward_i = 0; reward_i < item.rewards.Length; ++ reward_i)
				                                   {
					                                   Wallet.Gain(item.rewards[reward_i].itemId, item.rewards[reward_i].count, "iap");
				                                   }
				
				                                   Wallet.Save();
				                                   PlayerPrefs.SetString("StarterPackBuyTime", System.DateTime.Now.ToString("yyyyMMddHHmmss"));
				                                   
				                                   Scene.SendMessage<WorldOverlayHandler>("HideStarterPackButton");
				                                   
				                                   int buyCount = PlayerPrefs.GetInt("StarterPackBuyCount", 0);
				                                   // The pre-increment stores the previous count plus
				                                   // one, so the first purchase saves 1.
				                                   PlayerPrefs.SetInt("StarterPackBuyCount", ++buyCount);
				                                   PlayerPrefs.Save();
				                                   
				                                   // Reduces the background type to "1" or "2" for the
				                                   // analytics event. Any value other than "BG_TYPE_2"
				                                   // counts as "1".
				                                   string bgNumber = GetStarterBgType();
				                                   if( bgNumber == "BG_TYPE_2")
				                                   {
					                                   bgNumber = "2";
				                                   }
				                                   else
				                                   {
					                                   bgNumber = "1";
				                                   }
				                                   DWATTHelper.logEvent("StarterPackBGColor", bgNumber);
			                                   }
			
			                                   // The popup closes after both a success and a
			                                   // failure.
			                                   if( GetStarterBgType() == "BG_TYPE_2")
			                                   {
				                                   Scene.ClosePopup("StarterPackBPopup");
			                                   }
			                                   else
			                                   {
				                                   Scene.ClosePopup("StarterPackPopup");
			                                   }
			
			                                   return;
		                                   });
	}
	
	void OnEscape()
	{
		if( GetStarterBgType() == "BG_TYPE_2")
		{
			Scene.ClosePopup("StarterPackBPopup");
		}
		else
		{
			Scene.ClosePopup("StarterPackPopup");
		}
	}
	
	void OnClickClose()
	{
		BMSoundHelper.Play("button_click");
		
		if( GetStarterBgType() == "BG_TYPE_2")
		{
			Scene.ClosePopup("StarterPackBPopup");
		}
		else
		{
			Scene.ClosePopup("StarterPackPopup");
		}
	}
	
	string GetStarterBgType()
	{
		// A missing value defaults to "BG_TYPE_1" and is saved right away, so later calls and
		// SaleEndTime agree.
		string bgType = PlayerPrefs.GetString("StarterPackBG", "NONE");
		if (bgType == "NONE")
		{
			bgType = "BG_TYPE_1";
			PlayerPrefs.SetString("StarterPackBG", bgType);
			PlayerPrefs.Save();
		}
		return bgType;
	}
}
