// Replacement for PriveLio's shop item: an item of the shop, its price and what buying it gives.
namespace PriveLio
{
	public class ShopItem
	{
		/// <summary>One reward of the item: so many of a wallet item.</summary>
		public class Package
		{
			public string itemId;
			public int count;
		}

		public string id;
		public bool consumable = true;
		/// <summary>The price kept in the catalogue, without currency sign.</summary>
		public string price;
		public Package[] rewards = new Package[0];

		/// <summary>The billing store's product id: the item's id here.</summary>
		public string GetPriceID()
		{
			return id;
		}

		/// <summary>The price that the billing store tells; no store answers here, so it is empty.</summary>
		public string GetServerPrice()
		{
			return string.Empty;
		}

		public override string ToString()
		{
			return id;
		}
	}
}
