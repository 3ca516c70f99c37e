// Replacement for PriveLio's wallet: the player's items by id with their counts, kept in PlayerPrefs.
using System;
using UnityEngine;

namespace PriveLio
{
	/// <summary>An item of the wallet and how many of it the player holds.</summary>
	public class InventoryItem
	{
		public string itemId;
		public int count;
	}

	public static class Wallet
	{
		const string KeyPrefix = "Wallet.";

		/// <summary>Raised on each change with the item as it now is and the change (negative for a use).</summary>
		public static event Action<InventoryItem, int> itemChangedCallback;

		public static InventoryItem Get(string itemId)
		{
			return new InventoryItem { itemId = itemId, count = GetItemCount(itemId) };
		}

		public static int GetItemCount(string itemId)
		{
			return PlayerPrefs.GetInt(KeyPrefix + itemId, 0);
		}

		public static void Gain(string itemId, int count, string from)
		{
			Change(itemId, count);
		}

		/// <summary>Gains every reward of the shop item.</summary>
		public static void Gain(ShopItem shopItem, string from)
		{
			foreach (var reward in shopItem.rewards)
				Gain(reward.itemId, reward.count, from);
		}

		/// <summary>Spends the items; a use of more than the wallet holds spends nothing.</summary>
		public static void Use(string itemId, int count, string reason = null)
		{
			if (count > GetItemCount(itemId))
				return;
			Change(itemId, -count);
		}

		/// <summary>Writes the wallet out with the rest of the player's prefs; they are read back at the next start.</summary>
		public static void Save()
		{
			PlayerPrefs.Save();
		}

		static void Change(string itemId, int delta)
		{
			PlayerPrefs.SetInt(KeyPrefix + itemId, GetItemCount(itemId) + delta);
			if (itemChangedCallback != null)
				itemChangedCallback(Get(itemId), delta);
		}
	}
}
