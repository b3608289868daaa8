/*
 * Tests the THIEF project's story map: season cards, stage buttons and side stories, against the
 * test server. Season builds season data in memory. Card loads the card prefab under MAINROOT,
 * hands it the season and steps twice so the card and the side items it makes are set up before
 * the asserts. Stage i gets the id 01_0(i+1)_01 and costs 40 coins.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Status = ThiefStageData.StageStatus;

public class ThiefMapTests : ServerTest
{
	// The THIEF game at its top page, with the player's status (100 free coins) from the server.
	private static csGameManager Top()
	{
		C.kPROJECT = C.PROJECT.THIEF;
		return GameScene.Top();
	}

	// A public season of that many stages: the first open and read, the one at current open and next, the rest locked;
	// with character 1's side stories, the first open and unread.
	private static ThiefSeasonData Season(int stages, int current)
	{
		var season = new ThiefSeasonData { IsPublic = true };
		// For Season(3, 1): stage 0 is open and played once, stage 1 is open and current, and
		// stage 2 is locked.
		for (int i = 0; i < stages; i++)
			season.StageList.Add(new ThiefStageData
			{
				StageIdFromMasterId = "01_0" + (i + 1) + "_01", StageTitle = "Stage " + (i + 1), NeedCoin = 40,
				Status = i <= current ? Status.open : Status.locked, IsCurrent = i == current, PlayCount = i < current ? 1 : 0,
			});
		season.SideList.AddRange(C.GM().StrMgr.SceStage.getThiefSideListAtCharNo(1));
		season.SideList[0].mergeSideStatus(new ThiefSideMasterData { IsUnRead = true });
		return season;
	}

	private static csStoryMapThiefItem Card(ThiefSeasonData season)
	{
		csStoryMapThiefItem card = csAssistFunc.LoadProjectPrefab<csStoryMapThiefItem>("StoryMap", "StoryMapThiefItem");
		card.transform.parent = C.MAINROOT().transform;
		card.initData(season);
		Host.Step();
		Host.Step(); // the side items it made start
		return card;
	}

	private static bool Shown(Component card, string path) { return card.transform.Find(path).gameObject.activeSelf; }

	private static string Sprite(Component card, string path) { return card.transform.Find(path).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void ASeasonCardLaysOutItsStagesMarksTheCurrentOneAddsASideItemASideStoryAndItsPickTakesAnOpenStageOnly()
	{
		Top();
		// Two stages give the single-stage button, three stages give the triple button, and five
		// show the multi-stage object.
		csStoryMapThiefItem single = Card(Season(2, 0));
		Assert.Equal((true, false, false), (Shown(single, "_btnSingleStage"), Shown(single, "_btnTripleStage"), Shown(single, "_objMultiStage")));

		csStoryMapThiefItem triple = Card(Season(3, 1));
		Assert.Equal((false, true, false), (Shown(triple, "_btnSingleStage"), Shown(triple, "_btnTripleStage"), Shown(triple, "_objMultiStage")));
		// The triple card's buttons read off for the played stage, on for the current one and
		// disable for the locked one, whose collider is off. The played stage shows its clear
		// mark.
		string[] buttons = Enumerable.Range(0, 3).Select(i => Sprite(triple, "_btnTripleStage/_spriteBtnStages[" + i + "]")).ToArray();
		Assert.Equal(new[] { "btn_home_story_off", "btn_home_story_on", "btn_home_story_disable" }, buttons);
		Assert.False(triple.transform.Find("_btnTripleStage/_spriteBtnStages[2]").GetComponent<BoxCollider>().enabled);
		Assert.True(Shown(triple, "_btnTripleStage/_objClear[0]"));
		// Two side items are made, titled after character 1's side stories.
		Assert.Equal(new[] { "The first grudge", "The second grudge" },
			triple.GetComponentsInChildren<csStoryMapThiefMainSideItem>().Select(s => s.transform.Find("_labelTitle").GetComponent<UILabel>().text));

		// A tap on a locked stage keeps the selection; on the read one it moves there.
		triple.transform.Find("_btnTripleStage").SendMessage("OnSelect03");
		triple.transform.Find("_btnTripleStage").SendMessage("OnSelect01");
		Assert.Equal("btn_home_story_on", Sprite(triple, "_btnTripleStage/_spriteBtnStages[0]"));
		triple.evChangeStageThumbnail(); // the thumbnail animation's event
		// The title label reads Stage 1 only after that event has run.
		Assert.Equal("Stage 1", triple.transform.Find("_labelStageTitle").GetComponent<UILabel>().text);

		csStoryMapThiefItem multi = Card(Season(5, 3));
		Assert.True(Shown(multi, "_objMultiStage"));
		// On the multi-stage card, OnPlayCurrent opens the select-last popup. That popup takes
		// 0-based stage indexes as strings, so "4" is the fifth stage.
		multi.OnPlayCurrent();
		// The locked fifth stage cannot be picked.
		Object.FindObjectOfType<csStoryMapThiefSelectLastPopup>().SendMessage("OnSelectStage", "4");
		Host.Step();
		Assert.NotNull(Object.FindObjectOfType<csStoryMapThiefSelectLastPopup>());
		Assert.Null(Object.FindObjectOfType<csPopup>());
		// The current fourth one can: it asks for its coins.
		Object.FindObjectOfType<csStoryMapThiefSelectLastPopup>().SendMessage("OnSelectStage", "3");
		Assert.Equal("Read this story for 40 coins?", Object.FindObjectOfType<csPopup>().transform.Find("_message").GetComponent<UILabel>().text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SingleStageButtonsMarkPlayedStagesAndTheSelectedOneAndSendTheirIndex()
	{
		Top();
		var buttons = csAssistFunc.LoadProjectPrefab<csStoryMapThiefItemBtnSingle>("StoryMap", "StoryMapThiefItemBtnSingle");
		buttons.initData(Season(2, 1));
		// setBtn(1) marks index 1 as selected. With only two stages, the third slot's sprites stay
		// empty.
		buttons.setBtn(1);
		string[] Sprites(string array) { return Enumerable.Range(0, 3).Select(i => Sprite(buttons, array + "[" + i + "]")).ToArray(); }
		Assert.Equal(new[] { "btn_home_story_off", "btn_home_story_on", "" }, Sprites("_spriteBtnStages"));
		Assert.Equal(new[] { "txt_home_story01", "txt_home_story02_on", "" }, Sprites("_spriteBtnStageNum"));
		Assert.Equal((true, false), (Shown(buttons, "_objClear[0]"), Shown(buttons, "_objClear[1]")));

		// With -1 no stage is selected, so every number sprite switches to its _n form, the third
		// included.
		buttons.refreshCurrentStage(-1);
		Assert.Equal(new[] { "txt_home_story01_n", "txt_home_story02_n", "txt_home_story03_n" }, Sprites("_spriteBtnStageNum"));
		int sent = -1;
		buttons._evTouchStageButton += i => sent = i;
		// The third button sends index 2.
		buttons.OnSelect03();
		Assert.Equal(2, sent);
	}

	[Fact]
	public void PlayOnTheCurrentStageSpendsItsCoinsAndMovesToTheMainStory()
	{
		csGameManager gm = Top();
		Card(Season(3, 1)).OnPlayCurrent();
		// A yes spends 40 of the 100 free coins through one useCoin call for the current stage
		// 01_02_01, then loads that stage as a main story.
		Assert.Equal("Read this story for 40 coins?", GameScene.Answer("OnYES"));
		Assert.True(GameScene.Reach("LoadStory"));
		Assert.Equal(new[] { "useCoin 01_02_01 40" }, Server.Recorded);
		Assert.Equal(60, gm.GameInfo.StatusInfo.FreeCoin);
		Assert.Equal(("01_02_01", (byte)StoryType.MAINSTORY), (gm.CheckSwapData<csLoadStorySwapData>().SceMasterId, gm.SwapData.SceneInitType));
		Assert.True(GameScene.Reach("Story"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ASideItemShowsItsIntroductionThenMovesToTheSideStoryAndALockedOneDoesNothing()
	{
		csGameManager gm = Top();
		csStoryMapThiefMainSideItem[] sides = Card(Season(3, 1)).GetComponentsInChildren<csStoryMapThiefMainSideItem>();
		// The second side item is locked: its lock mark is shown, its button sound is disabled,
		// and a tap on it opens no popup.
		Assert.Equal((false, true), (Shown(sides[0], "_objLock"), Shown(sides[1], "_objLock")));
		Assert.False(sides[1].GetComponent<csButtonSound>().enabled);
		sides[1].OnTapItem();
		Host.Step();
		Assert.Null(Object.FindObjectOfType<csStoryIntroductionPopup>());

		sides[0].OnTapItem();
		csStoryIntroductionPopup intro = Object.FindObjectOfType<csStoryIntroductionPopup>();
		Assert.Equal("The first grudge", intro.transform.Find("_labelTitle").GetComponent<UILabel>().text);
		// Reading the first side item moves to side story S01_01 without any server call.
		intro.OnRead();
		Assert.True(GameScene.Reach("LoadStory"));
		Assert.Equal(("S01_01", (byte)StoryType.SIDESTORY), (gm.CheckSwapData<csLoadStorySwapData>().SceMasterId, gm.SwapData.SceneInitType));
		Assert.Empty(Server.Recorded);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ACharacterProfileMergesTheSideStatusesItIsGivenIntoItsSideList()
	{
		Top();
		var profile = new csCharProfileInfo(1, "thumb01", "Kaito", "A thief.");
		var saved = new List<ThiefSideMasterData> { new ThiefSideMasterData { StageId = "S01_02", IsNew = true, IsUnRead = true } };
		// With null statuses, all of character 1's side stories come back locked.
		Assert.All(profile.MergeSideStatuses(null), s => Assert.True(s.IsLocked));

		// Merging by StageId unlocks S01_02 with the saved flags and leaves S01_01 locked with
		// both flags false. The list returned is the profile's own list.
		List<ThiefSideMasterData> sides = profile.MergeSideStatuses(saved);
		Assert.Equal(new[] { "S01_01", "S01_02" }, sides.Select(s => s.StageId));
		Assert.Equal((true, false, false), (sides[0].IsLocked, sides[0].IsNew, sides[0].IsUnRead));
		Assert.Equal((false, true, true), (sides[1].IsLocked, sides[1].IsNew, sides[1].IsUnRead));
		Assert.Same(sides, profile.SideMasterDataList);
		// For character 2 the merge returns an empty list, even though statuses are given.
		Assert.Empty(new csCharProfileInfo(2, "thumb02", "Nobody", "").MergeSideStatuses(saved));
	}
}
