using UnityEngine;

/// <summary>
/// Offered when a scenario needs more HP than the player has: charge the HP with coins, charge it
/// free (by sharing), or go to the shop; closing gives up. Each button closes the popup and calls its
/// callback; OnCloseOnly closes it without one.
/// </summary>
public class csHpChargePopupBase : csPopupComponentBase
{
	// The screen that offers the charge.
	public enum Scene { Story }

	private const string kPREFAB = "Prefabs/Common/HpChargePopup";

	[SerializeField] private UILabel _labelMessage;
	[SerializeField] private UILabel _labelCoin;

	private int _price;
	private GameHandler.Proc _evClose;
	private GameHandler.Proc _evCharged;
	private GameHandler.Proc _evFreeCharge;
	private GameHandler.Proc _evShop;

	// A full charge costs the key item hp_charge_coin in coins.
	public static csHpChargePopupBase showHpChargePopup(Scene scene, int coin, int needHp, bool isAutoUseTicket, string sceMasterId,
		GameHandler.Proc evClose, GameHandler.Proc evCharged, GameHandler.Proc evFreeCharge, GameHandler.Proc evShop)
	{
		csHpChargePopupBase popup = (csHpChargePopupBase)getComponentFromPrefab(kPREFAB, C.MAINROOT(), 100);
		popup._price = csAssistFunc.ToInt(C.GM().StrMgr.KeyItems.getString("hp_charge_coin"));
		popup._labelMessage.text = csGameManager.GetString("GH000007").Replace("@d", needHp.ToString());
		popup._labelCoin.text = csGameManager.GetString("GH000008").Replace("@d1", popup._price.ToString()).Replace("@d2", coin.ToString());
		popup._evClose = evClose;
		popup._evCharged = evCharged;
		popup._evFreeCharge = evFreeCharge;
		popup._evShop = evShop;
		return popup;
	}

	// The server records the coins spent and fills the HP; then the caller tries again. Too few coins
	// (when the player does not go to the shop), or a refusal, give up.
	public void OnCharge()
	{
		OnBack();
		GameHandler.spendCoin(_price, null, csNetManager.Url_Type.MyChargeHp, new string[] { "coin", _price.ToString() }, true,
			_evCharged, _evClose, _evClose);
	}

	public void OnFreeCharge()
	{
		close(_evFreeCharge);
	}

	public void OnShop()
	{
		close(_evShop);
	}

	public void OnClose()
	{
		close(_evClose);
	}

	public void OnCloseOnly()
	{
		OnBack();
	}

	private void close(GameHandler.Proc ev)
	{
		OnBack();
		ev();
	}
}
