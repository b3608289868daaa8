using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game rules every variant shares, and what each variant's handler (GameHandlerSumatori,
/// GameHandlerDetect, GameHandlerDetectSec, GameHandlerThief, GameHandlerMoney) spends the same way:
/// HP for a scenario, and coins the server records.
/// </summary>
public class GameHandler
{
	public delegate void Proc();

	// The phone's storage cannot be written: the game cannot go on, so it closes.
	public static void exceptionQuitFromFileIO(Exception e)
	{
		Debug.LogException(e);
		Application.Quit();
	}

	/// <summary>
	/// The HP a scenario needs. None: notUsed. Enough: used, at once with autoUseTicket, else when the
	/// player says yes (no: cancel); the server takes the HP as it gives the scenario. Too little:
	/// false, and the caller offers a charge.
	/// </summary>
	protected static bool spendHp(int needHp, int hp, bool autoUseTicket, Proc notUsed, Proc used, Proc cancel)
	{
		if (needHp <= 0)
		{
			notUsed();
			return true;
		}
		if (hp < needHp)
			return false;
		if (autoUseTicket)
			used();
		else
			confirm(csGameManager.GetString("GH000001").Replace("@d", needHp.ToString()), used, cancel);
		return true;
	}

	/// <summary>
	/// Spends coins: with too few the player may go to the shop (no: cancel). Otherwise, once the
	/// player says yes to the message (none: no question; no: cancel), the server records the spend;
	/// with isReadStatus its reply is the player's new status. Then paid; a refusal is shown, then refused.
	/// </summary>
	public static void spendCoin(int price, string message, csNetManager.Url_Type type, string[] data, bool isReadStatus, Proc paid, Proc cancel, Proc refused)
	{
		if (C.GM().GameInfo.StatusInfo.Coin < price)
		{
			csPopup.showPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("GH000005"),
				key => C.GM().MoveScene(csGameManager.SceneState.SHOP, new csSceneSwapData(C.GM().eSceneState)),
				key => cancel(), key => cancel(), null, null);
			return;
		}
		Proc send = () => sendSpend(type, data, isReadStatus, paid, refused);
		if (message == null)
			send();
		else
			confirm(message, send, cancel);
	}

	protected static void sendSpend(csNetManager.Url_Type type, string[] data, bool isReadStatus, Proc paid, Proc refused)
	{
		csGameManager gm = C.GM();
		gm.NetMgr.SendPacket(data, type, gm.gameObject, (t, json) =>
		{
			JSONObject jso = new JSONObject(json);
			if (!jsoUtil.jsoResultCheck(jso))
				return showRefused(refused);
			if (isReadStatus)
				csGameManager.jsoParsingDirectItemCommonParameter(jso);
			paid();
			return true;
		}, (t, error) => showRefused(refused));
	}

	// A file or an ending of a detective story (DETECT2, SUMATORI), bought with the coins its coin id costs.
	public static void buyFile(string coinId, string sceStageId, Proc bought, Proc cancel)
	{
		buyStoryItem(csNetManager.Url_Type.STBuyFile, "GH000002", coinId, "sce_stage_id", sceStageId, bought, cancel);
	}

	public static void buyEnding(string endCoinId, string sceMasterId, Proc bought, Proc cancel)
	{
		buyStoryItem(csNetManager.Url_Type.STBuyEnding, "GH000003", endCoinId, "sce_master_id", sceMasterId, bought, cancel);
	}

	private static void buyStoryItem(csNetManager.Url_Type type, string messageKey, string coinId, string idKey, string id, Proc bought, Proc cancel)
	{
		Dictionary<string, string> coin = C.GM().StrMgr.Coin.getDic(coinId);
		int price = csAssistFunc.ToInt(coin["price"]);
		spendCoin(price, csGameManager.GetString(messageKey).Replace("@d", coin["price"]), type,
			new string[] { "coin_id", coinId, idKey, id, "coin", coin["price"] }, true, bought, cancel, cancel);
	}

	private static void confirm(string message, Proc yes, Proc no)
	{
		csPopup.showPopupYESNO(string.Empty, string.Empty, message, key => yes(), key => no(), key => no(), null, null);
	}

	private static bool showRefused(Proc refused)
	{
		csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetString("GH000006"), key => refused(), key => refused());
		return true;
	}
}
