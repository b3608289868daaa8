using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Proc = GameHandler.Proc;

public class StoryFlowTests : ServerTest
{
	private readonly List<string> _log = new List<string>();

	// Callbacks that note their name.
	private Proc P(string name) { return () => _log.Add(name); }

	private static string Label(Component c, string field) { return c.transform.Find(field).GetComponent<UILabel>().text; }

	private bool Logged(params string[] names) { return Host.RunUntil(() => _log.SequenceEqual(names), 5f); }

	[Fact]
	public void HandlersSpendWhatThePlayerHasAndOfferTheChargeOrTheShopWhenItIsShort()
	{
		csGameManager gm = GameScene.Top();
		StatusInfo status = gm.GameInfo.StatusInfo;

		// HP: nothing needed, enough (at once when auto, else asked), too little (the caller offers the charge).
		Assert.True(GameHandlerMoney.useTicket(0, 0, false, 0, P("free"), P("used"), P("cancel")));
		Assert.True(GameHandlerMoney.useTicket(2, 5, true, 0, P("free"), P("used"), P("cancel")));
		Assert.True(GameHandlerDetect.useTicket(2, 5, false, 0, false, P("free"), P("used"), P("cancel")));
		Assert.Equal("Read on for 2 HP?", GameScene.Answer("OnNO"));
		Assert.False(GameHandlerThief.useTicket(6, 5, true, 100, false, P("free"), P("used"), P("cancel")));
		Assert.Equal(new[] { "free", "used", "cancel" }, _log);

		// The charge: the server takes 10 coins and fills the HP, then the caller tries again.
		status.HP = 0;
		csHpChargePopupBase charge = csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Story, 100, 6, false, "01_01_01_01_01",
			P("close"), P("charged"), P("freeCharge"), P("shop"));
		Assert.Equal(("This story needs 6 HP. Charge your HP?", "Full HP for 10 coins (you have 100)"), (Label(charge, "_labelMessage"), Label(charge, "_labelCoin")));
		charge.OnCharge();
		Assert.True(Logged("free", "used", "cancel", "charged"));
		Assert.Equal((5, 90), (status.HP, status.FreeCoin));

		// THIEF coins for a stage: none needed go at once; the server holds fewer than the player's count
		// says (90): it refuses, and the player is told; too few lead to the shop.
		C.kPROJECT = C.PROJECT.THIEF;
		_log.Clear();
		GameHandlerThief.useCoinForStory(0, "01_01_01", P("free"), P("paid"), P("cancel"), P("refused"), false);
		status.FreeCoin = 200;
		GameHandlerThief.useCoinForStory(150, "01_03_01", P("free"), P("paid"), P("cancel"), P("refused"), true);
		Assert.Equal("This could not be completed. Please try again.", GameScene.Answer("OnOK"));
		Assert.True(Logged("free", "refused"));

		GameHandlerThief.useCoinForStory(300, "01_03_01", P("free"), P("paid"), P("cancel"), P("refused"), false);
		Assert.Equal("You do not have enough coins. Go to the shop?", GameScene.Answer("OnYES"));
		Assert.True(GameScene.Reach("Shop"));
		Assert.Equal(2, _log.Count);
		Assert.Empty(Host.Exceptions);
	}

	private class Story : MonoBehaviour
	{
		public int Loaded;
		void evCompleteLoad() { Loaded++; }
	}

	[Fact]
	public void TheLoadPageAStoryMakesLoadsItsNextSideChapterIntoItsDataAndCallsItBack()
	{
		GameScene.Top();
		Story story = new GameObject("Story").AddComponent<Story>();
		csStoryDatas datas = new csStoryDatasDetect();
		csReloadStoryManager page = csAssistFunc.LoadResObj("Prefabs/Story/LoadStory").GetComponent<csReloadStoryManager>();
		page.Init(StoryType.SIDESTORY, datas, new csStoryDataManager(), story, "02_01_01", "evCompleteLoad");
		page.loadStory(false, true);
		Assert.True(Host.RunUntil(() => story.Loaded == 1));
		Assert.Equal(("02_01_01", 8), (datas.SceneMasterId, datas.getDataList().Count));
		Assert.Equal(csGameManager.SceneState.TOPPAGE, C.GM().eSceneState);
		Assert.Empty(Host.Exceptions);
	}
}
