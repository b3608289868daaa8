using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CoinsTests : ServerTest
{
	// The tracking codes the server was sent, once the background requests are answered, in order of name (they go in parallel).
	private string[] Tracked(int count)
	{
		// RunUntil's result is not checked here: if fewer lines arrive within 5 seconds, the
		// returned array is shorter and the caller's Assert.Equal on it fails.
		Host.RunUntil(() => Server.Logs.Count(l => l.StartsWith("doTrack PP_")) >= count, 5f);
		return Server.Logs.Where(l => l.StartsWith("doTrack PP_")).OrderBy(l => l).ToArray();
	}

	private static string Label(Component c, string path) { return c.transform.Find(path).GetComponent<UILabel>().text; }

	private static csRecommandCoinDetectPopup DetectPopup(csGameManager gm, string idx)
	{
		csRecommandCoinDetectPopup popup = csRecommandCoinDetectPopup.createInstanceFromPrefab();
		csRecommandCoinDetectInfo info = gm.StrMgr.SceSubAttribute.getRecommandCoinDetectInfo(idx);
		// The status 1 and 2 is what the first test reads back on the count label as "1 > 2".
		info.setItemCountStatus(1, 2);
		// This code reappears in the tracking names, as PP_OPEN_01_01_01_01_01 when the popup
		// opens and PP_PURC_01_01_01_01_01 when it buys.
		popup.setData(info, "01_01_01_01_01", "");
		Host.Step();
		return popup;
	}

	[Fact]
	public void TheCoinPopupLogsItsOpenCodeAndItsBuyAsksTheStoreForTheCoinsPriceAndId()
	{
		csRecommandCoinDetectPopup popup = DetectPopup(GameScene.Top(), "3");
		Assert.Equal("1 > 2", Label(popup, "_labelItemCount"));
		popup.OnBuyCoin();
		Host.Step();
		Assert.Contains("Store purchase 2 (360): Cancelled", Host.Logs);
		Assert.Equal(new[] { "doTrack PP_OPEN_01_01_01_01_01", "doTrack PP_PURC_01_01_01_01_01" }, Tracked(2));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ABuyWithNoRecommendedCoinOrOneMissingFromTheCoinMasterBuysNothing()
	{
		csGameManager gm = GameScene.Top();
		csRecommandCoinDetectPopup none = csRecommandCoinDetectPopup.createInstanceFromPrefab();
		none.setData(gm.StrMgr.SceSubAttribute.getRecomandCoinNoTicket("01_01_01", "01_01_01_01_01", true, true), "01_01_01_01_01", "");
		Host.Step();
		none.OnBuyCoin();
		Assert.Empty(Host.Exceptions);

		csRecommandCoinMoneyPopup popup = csRecommandCoinMoneyPopup.createInstanceFromPrefab();
		popup.setData(gm.StrMgr.SetPopup.getSetPopupInfo("1"));
		Host.Step();
		csRecommandCoinMoneyBuyItem item = popup.transform.Find("_itemGroup01").GetComponent<csRecommandCoinMoneyBuyItem>();
		item.setCoinInfo("999", "?");
		item.OnTouch();
		Host.Step();
		Assert.Equal("Not found coinid = 999", Label(Object.FindObjectOfType<csPopup>(), "_message"));
		Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Store purchase"));
	}

	[Fact]
	public void AnUnpaidAnswerKeepsThePopupAndCoinsAndAPaidOneIsGivenByTheServerThenCloses()
	{
		csGameManager gm = GameScene.Top();
		StatusInfo status = gm.GameInfo.StatusInfo;
		csRecommandCoinDetectPopup popup = DetectPopup(gm, "3");
		int finished = 0, cancelled = 0;
		popup.evFinishedBuyCoin += () => finished++;
		popup.evCancel += () => cancelled++;

		// The first buy has no answer queued and the second is answered Failed; neither may add
		// coins, raise an event or reach the server.
		popup.OnBuyCoin();
		Store.AnswerNextPurchase(Store.Result.Failed);
		popup.OnBuyCoin();
		Host.Run(0.5f);
		Assert.True(popup != null);
		Assert.Equal((0, 0, 0), (status.ChargeCoin, finished, cancelled));
		Assert.Empty(Server.Recorded);

		Store.AnswerNextPurchase(Store.Result.Paid);
		popup.OnBuyCoin();
		Assert.True(Host.RunUntil(() => popup == null));
		// The coin id and price the store logged in the first test, 2 and 360, are what the server
		// records and what ChargeCoin rises to.
		Assert.Equal(new[] { "buyCoin 2 360" }, Server.Recorded);
		Assert.Equal((360, 1), (status.ChargeCoin, finished));
		Assert.Equal("Your coins have arrived.", Label(Object.FindObjectOfType<csBottomMessagePop>(), "_labelMessage"));
		Host.Run(2.5f);
		Assert.Null(Object.FindObjectOfType<csBottomMessagePop>());

		// The closed popup no longer hears the store; a new one's close tells its listener.
		Store.AnswerNextPurchase(Store.Result.Paid);
		// This buy goes straight to the game's BuyCoin, not through a popup. finished staying at 1
		// shows the destroyed popup no longer handles the store's answer.
		gm.BuyCoin.buyCoin(120, 1);
		Host.Run(0.5f);
		Assert.Equal(1, finished);
		popup = DetectPopup(gm, "3");
		popup.evCancel += () => cancelled++;
		popup.OnClose();
		Host.Step();
		Assert.Equal(1, cancelled);
		Assert.True(popup == null);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheMoneyPopupLaysOutItsButtonsAndATappedOneBuysItsCoin()
	{
		csGameManager gm = GameScene.Top();
		bool[] Groups(csRecommandCoinMoneyPopup p)
		{
			return new[] { "_objGroup1", "_objGroup2", "_objGroup3" }.Select(n => p.transform.Find(n).gameObject.activeSelf).ToArray();
		}
		csRecommandCoinMoneyPopup Show(string id)
		{
			csRecommandCoinMoneyPopup p = csRecommandCoinMoneyPopup.createInstanceFromPrefab();
			p.setData(gm.StrMgr.SetPopup.getSetPopupInfo(id));
			Host.Step();
			return p;
		}

		csRecommandCoinMoneyPopup one = Show("1");
		Assert.Equal(new[] { true, false, false }, Groups(one));
		Assert.Equal("120 coins", Label(one, "_itemGroup01/_labelBtnName"));
		one.OnBack();
		csRecommandCoinMoneyPopup two = Show("2");
		Assert.Equal(new[] { false, true, false }, Groups(two));
		// In the second group the button sits in an array child, named field[index] as
		// Wiring.FillArray names them, so its path carries "[1]".
		Assert.Equal("360 coins", Label(two, "_itemGroup02[1]/_labelBtnName"));
		two.OnBack();
		csRecommandCoinMoneyPopup three = Show("3");
		Assert.Equal(new[] { false, false, true }, Groups(three));
		// Only buttons whose parent is "_grid" are kept, so buy items found elsewhere in the
		// popup's children are not counted.
		csRecommandCoinMoneyBuyItem[] items = three.GetComponentsInChildren<csRecommandCoinMoneyBuyItem>().Where(i => i.transform.parent.name == "_grid").ToArray();
		Assert.Equal(3, items.Length);

		items[2].OnTouch();
		Host.Step();
		Assert.Contains("Store purchase 101 (30): Cancelled", Host.Logs);
		// The popup logs one open code for each of its three buttons. The last code is the buy of
		// the third button, coin 101.
		Assert.Equal(new[] { "doTrack PP_OPEN_ST0001001_01_1", "doTrack PP_OPEN_ST0001002_01_2", "doTrack PP_OPEN_ST0001003_01_3",
			"doTrack PP_PURC_00_00_00_00_101_3" }, Tracked(4));
		three.OnBack();
		Host.Step();

		// Held when the player has an item one of its coins gives; an unknown popup is not.
		Assert.False(csRecommandCoinMoneyPopup.IsHaveRecommandCoin("3"));
		gm.GameInfo.ItemInfo.addNonConsumableItemId("101");
		Assert.True(csRecommandCoinMoneyPopup.IsHaveRecommandCoin("3"));
		Assert.False(csRecommandCoinMoneyPopup.IsHaveRecommandCoin("1"));
		Assert.False(csRecommandCoinMoneyPopup.IsHaveRecommandCoin("9"));
		Assert.Empty(Host.Exceptions);
	}
}
