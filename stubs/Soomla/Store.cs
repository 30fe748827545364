// Stand-in for Soomla's store (Soomla.Store), the billing service: keeps the catalogue; the market answers unpaid unless a test sets it paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		VirtualCurrency[] GetCurrencies();
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId)
		{
		}
	}

	public class PurchaseWithMarket
	{
		public string ProductId;
		public double Price;

		public PurchaseWithMarket(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseWithMarket PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action OnBillingSupported = delegate { };
		public static Action OnBillingNotSupported = delegate { };
		public static Action<string> OnUnexpectedErrorInStore = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
	}

	public static class SoomlaStore
	{
		static IStoreAssets assets;
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		/// <summary>Whether the market takes the payment; false (unpaid) unless a test sets it.</summary>
		public static bool marketPaid;

		/// <summary>
		/// This raises OnBillingSupported at once, unlike Soomla, which first asks the platform's
		/// billing service.
		/// </summary>
		public static void Initialize(IStoreAssets storeAssets)
		{
			assets = storeAssets;
			StoreEvents.OnBillingSupported();
		}

		public static void BuyMarketItem(string productId, string payload)
		{
			VirtualCurrencyPack pack = assets.GetCurrencyPacks().FirstOrDefault(p => p.PurchaseType.ProductId == productId);
			if (pack == null)
			{
				StoreEvents.OnUnexpectedErrorInStore("No market item " + productId);
				return;
			}
			StoreEvents.OnMarketPurchaseStarted(pack);
			// When unpaid, the method only logs and returns, with no cancel or failure event.
			// Soomla reports such outcomes through store events such as OnMarketPurchaseCancelled.
			if (!marketPaid)
			{
				Debug.Log("Market: " + productId + " not paid");
				return;
			}
			StoreEvents.OnMarketPurchase(pack, payload, new Dictionary<string, string>());
			VirtualCurrency currency = assets.GetCurrencies().First(c => c.ItemId == pack.CurrencyItemId);
			int balance;
			balances.TryGetValue(currency.ItemId, out balance);
			balances[currency.ItemId] = balance + pack.CurrencyAmount;
			StoreEvents.OnCurrencyBalanceChanged(currency, balance + pack.CurrencyAmount, pack.CurrencyAmount);
		}
	}
}

namespace Soomla.Profile
{
}
