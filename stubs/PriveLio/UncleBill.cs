// Stand-in for PriveLio's billing client (UncleBill): the shop's catalogue, and billing that answers every purchase unpaid.
using System;
using System.Collections.Generic;

namespace PriveLio
{
	public class UncleBill
	{
		readonly List<ShopItem> items = new List<ShopItem>();

		/// <summary>The items of the store page with the prices of its default price tables; coin packs give their coins, adsfree removes ads.</summary>
		public UncleBill()
		{
			string[] bundles = { "babysharksbundle", "belletrosbundle", "daddysharksbundle", "mommysharksbundle" };
			string[] bundlePrices = { "1.99", "6.99", "15.99", "26.99" };
			for (int i = 0; i < bundles.Length; i++)
				Add(bundles[i], bundlePrices[i], true, null, 0);
			Add("heart24hfree", "3.99", true, null, 0);
			Add("heart72hfree", "6.99", true, null, 0);
			int[] coins = { 40, 130, 240, 510, 1100, 2900, 6200 };
			string[] coinPrices = { "0.99", "2.99", "4.99", "9.99", "19.99", "49.99", "99.99" };
			for (int i = 0; i < coins.Length; i++)
				Add(coins[i] + "coins", coinPrices[i], true, "coin", coins[i]);
			Add("adsfree", "1.99", false, "adsfree", 1);
		}

		void Add(string id, string price, bool consumable, string rewardId, int rewardCount)
		{
			var item = new ShopItem { id = id, price = price, consumable = consumable };
			if (rewardId != null)
				item.rewards = new[] { new ShopItem.Package { itemId = rewardId, count = rewardCount } };
			items.Add(item);
		}

		/// <summary>The catalogue's item of that id, or null.</summary>
		public ShopItem GetShopItemByID(string id)
		{
			return items.Find(item => item.id == id);
		}

		public ShopItem GetShopItemByPriceID(string priceId)
		{
			return items.Find(item => item.GetPriceID() == priceId);
		}

		/// <summary>Asks billing to buy the item: no billing here, so the answer is unpaid.</summary>
		public void AskForBuy(string priceId, bool consumable, Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}

		/// <summary>Asks billing for the purchases to restore: none.</summary>
		public void RestoreAllPurchases(Action<string[]> callback)
		{
			if (callback != null)
				callback(new string[0]);
		}
	}
}
