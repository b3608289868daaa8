using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Proc = GameHandler.Proc;

public class StoryFlowTests : ServerTest
{
	private readonly List<string> _log = new List<string>();

	// The game at its top page, with the player's status from the server.
	private csGameManager Start()
	{
		csGameManager gm = GameScene.Start();
		Assert.True(GameScene.Reach("Toppage"));
		return gm;
	}

	// Callbacks that note their name.
	private Proc P(string name) { return () => _log.Add(name); }
	private Action A(string name) { return () => _log.Add(name); }

	private static string Label(Component c, string field) { return c.transform.Find(field).GetComponent<UILabel>().text; }

	private static string Message() { return Label(Object.FindObjectOfType<csPopup>(), "_message"); }

	// A tap on the open message box's button; its close is over at the frame's end.
	private static void Answer(string button)
	{
		Object.FindObjectOfType<csPopup>().SendMessage(button);
		Host.Step();
	}

	private bool Logged(params string[] names) { return Host.RunUntil(() => _log.SequenceEqual(names), 5f); }

	[Fact]
	public void SumatoriBuysTheNextFileWithCoinsTheServerRecordsThenReadsItAndADeclinedEndingGoesBack()
	{
		csGameManager gm = Start();
		csStorySaveManager save = csStorySaveManager.createSaveManager();
		save.SceneMasterId = "01_01_02_01_01";
		save.save();

		GameHandlerSumatori.buyFile("101", "01_01_02", () => csSumatoriReadFilePopup.Show("file02", new DetectScenarioData { SceStageTitle = "The cellar" },
			() => GameHandlerDetectSec.moveToStory("01_01_02_01_01", true, false, false), A("home")), P("cancel"));
		Assert.Equal("Open this file for 30 coins?", Message());
		Answer("OnYES");
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<csSumatoriReadFilePopup>() != null));
		Assert.Equal(new[] { "buyFile 01_01_02 30" }, Server.Recorded);
		Assert.Equal(70, gm.GameInfo.StatusInfo.FreeCoin);

		Object.FindObjectOfType<csSumatoriReadFilePopup>().OnRead();
		Assert.False(save.load());
		Assert.True(GameScene.Reach("Story"));
		Assert.Equal("01_01_02_01_01", gm.GameInfo.CurrentStoryInfo.SceMasterId);

		GameHandlerSumatori.buyEnding("201", "01_01_02_02_02", P("ending"), P("cancel"));
		Assert.Equal("Unlock this ending for 50 coins?", Message());
		Answer("OnNO");
		Assert.Equal(new[] { "cancel" }, _log);
		Assert.Single(Server.Recorded);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HandlersSpendWhatThePlayerHasAndOfferTheChargeOrTheShopWhenItIsShort()
	{
		csGameManager gm = Start();
		StatusInfo status = gm.GameInfo.StatusInfo;

		// HP: nothing needed, enough (at once when auto, else asked), too little (the caller offers the charge).
		Assert.True(GameHandlerMoney.useTicket(0, 0, false, 0, P("free"), P("used"), P("cancel")));
		Assert.True(GameHandlerMoney.useTicket(2, 5, true, 0, P("free"), P("used"), P("cancel")));
		Assert.True(GameHandlerDetect.useTicket(2, 5, false, 0, false, P("free"), P("used"), P("cancel")));
		Assert.Equal("Read on for 2 HP?", Message());
		Answer("OnNO");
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

		// THIEF coins for a stage: asked, recorded, and the caller takes them off; too few lead to the shop.
		C.kPROJECT = C.PROJECT.THIEF;
		_log.Clear();
		GameHandlerThief.useCoinForStory(0, "01_01_01", P("free"), P("paid"), P("cancel"), P("refused"), false);
		GameHandlerThief.useCoinForStory(40, "01_02_01", P("free"), P("paid"), P("cancel"), P("refused"), false);
		Assert.Equal("Read this story for 40 coins?", Message());
		Answer("OnYES");
		Assert.True(Logged("free", "paid"));
		Assert.Equal("useCoin 01_02_01 40", Server.Recorded.Last());
		Assert.Equal(90, status.FreeCoin);

		// The server holds fewer coins than the player's count says: it refuses, and the player is told.
		GameHandlerThief.useCoinForStory(60, "01_03_01", P("free"), P("paid"), P("cancel"), P("refused"), true);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<csPopup>() != null));
		Assert.Equal("This could not be completed. Please try again.", Message());
		Answer("OnOK");
		Assert.True(Logged("free", "paid", "refused"));

		GameHandlerThief.useCoinForStory(200, "01_03_01", P("free"), P("paid"), P("cancel"), P("refused"), false);
		Assert.Equal("You do not have enough coins. Go to the shop?", Message());
		Answer("OnYES");
		Assert.True(GameScene.Reach("Shop"));
		Assert.Equal(3, _log.Count);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ASaveOfTheVariantIsReadBackByANewManagerAndResetOrDeleteClearsIt()
	{
		C.kPROJECT = C.PROJECT.MONEY;
		csStorySaveManager save = csStorySaveManager.createSaveManager();
		save.SceneMasterId = "ST0001001_01";
		save.setCurrentIdx("12");
		save.addSelectInfo("c1", "101", "10");
		save.addSelectInfo("c2", "201", "30");
		save.save();
		Assert.True(File.Exists(Path.Combine(DataPath, "story.sav")));

		csStorySaveManagerKaitou read = (csStorySaveManagerKaitou)csStorySaveManager.createSaveManager();
		read.SceneMasterId = "ST0001001_01";
		Assert.True(read.load());
		Assert.Equal(("12", "101,201", "30"), (read.Idx, read.SelectInfo, read.getOldSelectedLink("c2")));

		csStorySaveManager.delete();
		Assert.False(read.load());
		save.save();
		save.reset();
		Assert.False(read.load());
		Assert.Null(save.Idx);
	}

	private class Story : MonoBehaviour
	{
		public int Loaded;
		void evCompleteLoad() { Loaded++; }
	}

	[Fact]
	public void TheLoadPageAStoryMakesLoadsItsNextSideChapterIntoItsDataAndCallsItBack()
	{
		Start();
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

	[Fact]
	public void EachPopupShowsItsTextsAndItsButtonsReachTheirCallbacks()
	{
		csGameManager gm = Start();
		csStoryReadFilePopup.Show("file01", new DetectScenarioData { SceStageTitle = "Steam" }, A("read"), A("close"));
		csStoryReadFilePopup read = Object.FindObjectOfType<csStoryReadFilePopup>();
		Assert.Equal(("Steam", "THUMB/file01"), (Label(read, "_labelTitle"), read.transform.Find("_texThumbnail").GetComponent<UITexture>().mainTexture.name));
		read.OnClose();

		GameHandlerMoney.chargeFree(t => _log.Add("shared " + t), () => _log.Add("cancel"));
		Object.FindObjectOfType<csSharePopup>().OnLine();
		Assert.True(Logged("close", "shared Line"));
		Assert.Contains(Host.Logs, l => l.StartsWith("OpenURL: https://line.me/R/msg/text/?I%20am"));
		Assert.Equal("chargeFree Line 0", Server.Recorded.Single());

		gm.GameInfo.MovieRewardLimitCount = 2;
		csWatchMoviePopup movie = csWatchMoviePopup.show(A("watched"));
		Assert.Equal("Watch a movie for a reward? (2 left)", Label(movie, "_labelMessage"));
		csAdfuriManager.AnswerNextMovie(true);
		movie.OnWatch();
		Assert.True(Host.RunUntil(() => movie == null));
		Assert.Equal(1, gm.GameInfo.MovieRewardLimitCount);

		csStoryThiefCharaInfoGetPopup info = csStoryThiefCharaInfoGetPopup.showPopup(1, 2, 3, A("got"));
		Assert.Equal("New character info: 1, testimonies: 2, memories: 3", Label(info, "_labelMessage"));
		info.OnClose();
		Assert.Equal(new[] { "close", "shared Line", "watched", "got" }, _log);

		C.kPROJECT = C.PROJECT.THIEF;
		gm.GameInfo.ClearGameInfo();
		gm.GameInfo.CurrentStoryInfo.setSceneMasterId("02_01_03_01_01");
		ThiefSeasonData season = new ThiefSeasonData { SeasonId = "02" };
		season.StageList.Add(new ThiefStageData { StageIdFromMasterId = "02_01_03", StageTitle = "The vault", NeedCoin = 30 });
		season.StageList.Add(new ThiefStageData { StageIdFromMasterId = "02_02_03", StageTitle = "The roof", NeedCoin = 30, Status = ThiefStageData.StageStatus.open });
		gm.GameInfo.getCurrentStoryInfo<StoryInfoThief>().SeasonList.Add(season);
		ThiefStageData picked = null;
		csStoryMapThiefSelectLastPopup select = csStoryMapThiefSelectLastPopup.showReselect(gm.GameInfo.CurrentStoryInfo.SeasonId, d => picked = d, null);
		Assert.Equal("The vault (30)\nThe roof (30)", Label(select, "_labelStages"));
		select.SendMessage("OnSelectStage", "1");
		Assert.Equal("02_02_03", picked.StageIdFromMasterId);

		csStoryResultSwapData result = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.ThiefSeason);
		result.ThiefData.setSeasonEndData(2);
		result.ThiefData.addDoubtResultData("D", "10");
		result.ThiefData.addOpenSSMasterId("02_91_01");
		result.ThiefData.setLastStory(true);
		csStoryResultThiefSeason season2 = csAssistFunc.LoadProjectPrefab<csStoryResultThiefSeason>("StoryResult", "StoryResultThiefSeason");
		season2.Init(result);
		string side = null;
		season2.evSideMap += d => side = d.StageId;
		Assert.Equal(("Season cleared 2 times", "D +10", false), (Label(season2, "_labelClearCount"), Label(season2, "_labelDoubtResults"),
			season2.transform.Find("_objNextStory").gameObject.activeSelf));
		season2.OnSideMap("0");
		Assert.Equal("02_91_01", side);

		csReadyStorySwapData ready = new csReadyStorySwapData(csGameManager.SceneState.TOPPAGE, 0, 0);
		ready.MoneyData.setData("ST0001002_01", 2, "Route 1", "The bank", "Opening", "st01", string.Empty, 1);
		csReadyStoryMoneyPage page = csAssistFunc.LoadTargetProjectPrefab<csReadyStoryMoneyPage>(C.MAINROOT(), "ReadyStory", "ReadyStoryPage");
		page.Init(ready);
		Assert.Equal(("The bank", "2"), (Label(page, "_labelStageSubTitle"), Label(page, "_labelNeedHp")));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheMastersAnswerByTheirKeysAndTheNoTicketCoinByScenarioThenStageAndPurchases()
	{
		Start();
		csStringManager masters = C.GM().StrMgr;
		Assert.Equal("1", masters.SceSubAttribute.getRecomandCoinNoTicket("01_01_01", "01_01_01_02_01", false, false).CoinId);
		Assert.Equal("1", masters.SceSubAttribute.getRecomandCoinNoTicket("01_01_01", "01_01_01_01_01", true, false).CoinId);
		Assert.Equal("2", masters.SceSubAttribute.getRecomandCoinNoTicket("01_01_01", "01_01_01_03_01", true, false).CoinId);
		Assert.Null(masters.SceSubAttribute.getRecomandCoinNoTicket("01_01_01", "01_01_01_01_01", true, true));
		Assert.Null(masters.SceSubAttribute.getRecommandCoinDetectInfo(string.Empty));
		Assert.Equal("1", masters.Items.getItemInfo(masters.SceSubAttribute.getRecommandCoinDetectInfo("1").GetSaleId).ItemId);

		Assert.Equal((new Vector2(0, 40), true), (masters.ScenePosition.getPosition("up"), masters.ScenePosition.IsRelativePosition("up")));
		Assert.Equal((Vector2.zero, false), (masters.ScenePosition.getPosition(null), masters.ScenePosition.IsRelativePosition("top")));
		Assert.True(masters.SceMaster.getDetect2Scenario("01_01_01_01_01").IsPartStartFlag);
		Assert.Equal("BB", masters.SceMaster.getDetectScenario("01_01_01_02_02").EdType);
		Assert.Equal("120 coins", masters.SetPopup.getSetPopupInfoWithSceneId("ST0001001_01").BtnList.Single().BtnName);
		Assert.True(masters.CoinRelation.checkHaveItem(new List<string> { "7", "101" }, "101"));
		Assert.False(masters.CoinRelation.checkHaveItem(new List<string> { "1" }, "101"));
		Assert.Equal("2", masters.Imgs.getDic("ch02")["u_char_no"]);
	}
}
