using UnityEngine;

/// <summary>
/// Buys coin packs through the phone's store. The screen that sells them listens to its events:
/// the product list is known, a purchase completed, failed, or was closed without paying.
/// </summary>
public class csBuyCoin2 : MonoBehaviour
{
	public delegate void BuyCoinEvent();

	public BuyCoinEvent evFinishedRefreshCoinList;
	public BuyCoinEvent evCompleteBuyPop;
	public BuyCoinEvent evInvalidBuyPop;
	public BuyCoinEvent evClose;

	public void requestItemList()
	{
		Store.RequestProducts(onProducts);
	}

	private void onProducts(string[] productIds)
	{
		if (evFinishedRefreshCoinList != null)
			evFinishedRefreshCoinList();
	}

	// The coin id is the store's product id.
	public void buyCoin(int price, int coinId)
	{
		Store.Purchase(coinId.ToString(), price, onPurchased);
	}

	private void onPurchased(Store.Result result)
	{
		BuyCoinEvent ev = evClose;
		if (result == Store.Result.Paid)
			ev = evCompleteBuyPop;
		else if (result == Store.Result.Failed)
			ev = evInvalidBuyPop;
		if (ev != null)
			ev();
	}
}
