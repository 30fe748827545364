/*
 * Declares the one virtual currency, platinum, and two market packs that add 100 and 200 of it.
 * Each pack points to the currency through PLATINUM_CURRENCY_ITEM_ID in its CurrencyItemId, and
 * the store reads all three through GetCurrencies and GetCurrencyPacks.
 */
using Soomla.Store;

/// <summary>
/// The store catalogue: platinum and the two packs sold for it on the market.
/// </summary>
public class FollyRoadStoreAssets : IStoreAssets
{
	public const string PLATINUM_CURRENCY_ITEM_ID = "platinum";

	public static VirtualCurrency PLATINUM_CURRENCY = new VirtualCurrency("Platinum", "", PLATINUM_CURRENCY_ITEM_ID);

	public static VirtualCurrencyPack PLATINUM_100_PACK = new VirtualCurrencyPack("100 Platinum", "", "platinum_100", 100, PLATINUM_CURRENCY_ITEM_ID, new PurchaseWithMarket("platinum_100", 0.99));

	/// <summary>
	/// The item id and the market product id of this pack are both gold100, and its price is 1.99
	/// for 200 units.
	/// </summary>
	public static VirtualCurrencyPack PLATINUM_200_PACK = new VirtualCurrencyPack("200 Platinum", "", "gold100", 200, PLATINUM_CURRENCY_ITEM_ID, new PurchaseWithMarket("gold100", 1.99));

	public VirtualCurrency[] GetCurrencies()
	{
		return new VirtualCurrency[] { PLATINUM_CURRENCY };
	}

	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		return new VirtualCurrencyPack[] { PLATINUM_100_PACK, PLATINUM_200_PACK };
	}
}
