/*
 * Connects the Soomla store to the game. Start stores the static instance, subscribes handlers to
 * store events and then initializes the store with its asset set. The two buy methods start market
 * purchases by item ID. Only currency balance changes affect the game, by forwarding platinum
 * amounts to the server object; the other handlers just log.
 */
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;

public class MySoomlaStore : MonoBehaviour {
	public static MySoomlaStore inst;

	public void Start() {
		inst = this;

		Debug.Log("Soomla init");

		// The handlers are attached before Initialize so that any event raised during
		// initialization reaches them.
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnBillingSupported += onBillingSupported;
		StoreEvents.OnBillingNotSupported += onBillingNotSupported;
		StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		// init Soomla store
		SoomlaStore.Initialize (new FollyRoadStoreAssets());
	}

	public void Buy100(){
		SoomlaStore.BuyMarketItem ("platinum_100", "Buy is Complited");
	}

	public void Buy200(){
		SoomlaStore.BuyMarketItem ("gold100", "Buy 200 is Complited");
	}

	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency , int balance , int amountAdded){
		// This compares against the static currency instance and forwards amountAdded, not the new
		// balance.
		if (virtualCurrency==FollyRoadStoreAssets.PLATINUM_CURRENCY) {
			Debug.Log("Platinum add "+amountAdded);
			SybetroServer.instance.AddPlatinumStarter(amountAdded);
		}
	}

	public void onUnexpectedErrorInStore(string message){
		Debug.Log ("Soomla onUnexpectedErrorInStore "+message);
	}

	public void onBillingNotSupported(){
		Debug.Log ("Soomla onBillingNotSupported ");
	}

	public void onBillingSupported(){
		Debug.Log ("Soomla onBillingSupported ");
	}

	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi){
		Debug.Log ("Soomla Start purchase: "+pvi.Name);
	}

	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra){
		if (extra.Count > 0) {
			foreach (KeyValuePair<string, string> callbackInfo in extra) {
			}
		}
	}
}
