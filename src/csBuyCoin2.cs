using UnityEngine;

/// <summary>
/// Buys coin packs through the phone's store. The screen that sells them listens to its events:
/// the product list is known, a purchase completed (paid, and the server gave the coins), failed,
/// or was closed without paying.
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
		Store.Purchase(coinId.ToString(), price, result => onPurchased(result, price, coinId));
	}

	private void onPurchased(Store.Result result, int price, int coinId)
	{
		if (result == Store.Result.Paid)
			confirm(price, coinId);
		else
			raise(result == Store.Result.Failed ? evInvalidBuyPop : evClose);
	}

	// A paid purchase is complete once the server has given the coins; its reply is the player's new status.
	private void confirm(int price, int coinId)
	{
		string[] data = { "coin_id", coinId.ToString(), "price", price.ToString() };
		C.GM().NetMgr.SendPacket(data, csNetManager.Url_Type.CoinBuy, gameObject, (t, json) =>
		{
			JSONObject jso = new JSONObject(json);
			if (!jsoUtil.jsoResultCheck(jso))
			{
				raise(evInvalidBuyPop);
				return true;
			}
			csGameManager.jsoParsingDirectItemCommonParameter(jso);
			raise(evCompleteBuyPop);
			return true;
		}, (t, error) =>
		{
			raise(evInvalidBuyPop);
			return true;
		});
	}

	private static void raise(BuyCoinEvent ev)
	{
		if (ev != null)
			ev();
	}
}
