// Stand-in for PriveLio's billing client (UncleBill): the shop's catalogue, read from shop.json shipped beside the program,
// and billing that answers every purchase unpaid and restores nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace PriveLio
{
	public class UncleBill
	{
		class Catalogue
		{
			public List<ShopItem> items = new List<ShopItem>();
		}

		/// <summary>Where the catalogue ships: PriveLio/shop.json beside the program.</summary>
		public static string CataloguePath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "PriveLio", "shop.json"); }
		}

		static bool payNext;
		static string[] restoreNext;

		readonly List<ShopItem> items;

		/// <summary>Reads the catalogue; a missing or broken file is an install fault and throws.</summary>
		public UncleBill()
		{
			var options = new JsonSerializerOptions { IncludeFields = true };
			items = JsonSerializer.Deserialize<Catalogue>(File.ReadAllText(CataloguePath), options).items;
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

		/// <summary>Asks billing to buy the item. The store's dialog answers on the next frame: unpaid, as no billing is here.</summary>
		public void AskForBuy(string priceId, bool consumable, Action<bool> callback)
		{
			bool paid = payNext;
			payNext = false;
			Answer(delegate
			{
				Debug.Log("billing: " + priceId + (paid ? " paid (test)" : " unpaid"));
				if (callback != null)
					callback(paid);
			});
		}

		/// <summary>Asks billing for the purchases to restore; it answers on the next frame: none.</summary>
		public void RestoreAllPurchases(Action<string[]> callback)
		{
			string[] restored = restoreNext ?? new string[0];
			restoreNext = null;
			Answer(delegate
			{
				Debug.Log("billing: restore " + restored.Length + " item(s)");
				if (callback != null)
					callback(restored);
			});
		}

		static void Answer(Action answer)
		{
			new GameObject("BillingDialog").AddComponent<BillingDialog>().answer = answer;
		}

		/// <summary>Test hook, never called by the game: the next purchase asked for answers paid.</summary>
		public static void PayNextPurchaseForTest()
		{
			payNext = true;
		}

		/// <summary>Test hook, never called by the game: the next restore answers these price ids.</summary>
		public static void RestoreNextForTest(params string[] priceIds)
		{
			restoreNext = priceIds;
		}

		/// <summary>The store's dialog while billing answers: it gives the answer on its first frame and goes.</summary>
		class BillingDialog : MonoBehaviour
		{
			public Action answer;

			void Update()
			{
				Destroy(gameObject);
				answer();
			}
		}
	}
}
