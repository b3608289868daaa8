/*
 * Tests the story map page: it is reached through MoveScene into STORY_MAP, then given half a
 * second for the file list reply, and the tests check the cells built from that reply, centring,
 * the notice badge, the file page and its Play, the prologue and resume popups, page buttons,
 * tutorials, the story group popup and the reinvestigation result cell. Helpers find objects by
 * hierarchy path and send them the messages their buttons send, stepping a frame after each so its
 * effects land before the asserts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using State = csGameManager.SceneState;

public class MapTests : ServerTest
{
	private static csGameManager Top()
	{
		csGameManager gm = GameScene.Top();
		// An empty tutorial list means no tutorial comes up on the map unless a test sets one.
		csTutorialManager.Init(new List<csTutorialMasterInfo>());
		return gm;
	}

	// On to the map as the top page's tap goes there; then the file list's reply.
	private static csGameManager Map(csGameManager gm = null)
	{
		gm = gm ?? Top();
		gm.MoveScene(State.STORY_MAP, new csStoryMapDetectSwapData(State.STORY_MAP, 11, 11));
		Assert.True(GameScene.Reach("StoryMap"));
		// Half a second lets the file list reply arrive and the cells get built.
		Host.Run(0.5f);
		return gm;
	}

	private static csSumatoriMapPage Page() { return Object.FindObjectOfType<csSumatoriMapPage>(); }

	private static string[] Cells()
	{
		return Page().GetComponentsInChildren<csSumatoriMapFileCell>().Select(c => c.name).ToArray();
	}

	private static GameObject Centered() { return Page().GetComponentInChildren<csCenterOnChild>().centeredObject; }

	private static GameObject Badge() { return Page().transform.Find("_objNoticeNew").gameObject; }

	private static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	// What a tapped button does: its message; then what follows in the frame.
	private static void Tap(string objectName, string method)
	{
		GameObject.Find(objectName).SendMessage(method);
		Host.Step();
	}

	private static void OpenFile(string stageId)
	{
		Tap(stageId, "OnSelect");
		// The file page comes up over frames, so wait for its instance.
		Assert.True(Host.RunUntil(() => csSumatoriFilePage.Instance != null));
	}

	[Fact]
	public void TheMapShowsACellAFileCentredOnTheStageWatchedLastWithTheNoticeBadge()
	{
		PlayerPrefs.SetString("stageIdUserWatchedLast", "01_01_02");
		Map();
		// The stage master's fourth stage is not among the player's files.
		Assert.Equal(new[] { "00_01_02", "01_01_01", "01_01_02" }, Cells());
		Assert.Equal("File 1", Label("MainRoot/MapPage/_scrollView/_grid/01_01_01/_labelTitle"));
		Assert.Equal("01_01_02", Centered().name);
		// Centring the third cell moves the scroll view to x -400.
		Assert.Equal(-400f, GameObject.Find("MainRoot/MapPage/_scrollView").transform.localPosition.x);
		Assert.True(Badge().activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ACellOpensItsFilePageWhosePlayStartsTheFileAfreshAfterTheFirstTimeTips()
	{
		csGameManager gm = Map();
		csStorySaveManager save = csStorySaveManager.createSaveManager();
		save.SceneMasterId = "01_01_01_01_01";
		save.setCurrentIdx("5");
		save.save();

		OpenFile("01_01_01");
		// Opening a file records its stage as the one watched last and fades the map out.
		Assert.Equal("01_01_01", PlayerPrefs.GetString("stageIdUserWatchedLast"));
		Assert.Equal(0f, Page().GetComponent<UIWidget>().alpha);
		Assert.Equal(("File 1", "Steam"), (Label("MainRoot/FilePage(Clone)/_labelTitle"), Label("MainRoot/FilePage(Clone)/_labelScenario")));

		Tap("FilePage(Clone)", "OnPlay");
		// Play starts the file afresh and deletes its saved progress, but the load request waits
		// until the tips are closed.
		Assert.False(save.load());
		Assert.Null(gm.CheckSwapData<csLoadStorySwapData>());
		Tap("ScenarioTips(Clone)", "OnClose");
		// A request starts by its file's stage; the server opens the file's first scenario.
		csLoadStorySwapData data = gm.CheckSwapData<csLoadStorySwapData>();
		Assert.Equal(("01_01_01", true), (data.SceMasterId, data.IsUsedHPTicket));
		Assert.True(GameScene.Reach("Story"));
		Assert.Equal("01_01_01_01_01", gm.CheckSwapData<csStorySwapData>().StoryData.SceneMasterId);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void APrologueLeftAtItsEndingTakesOverTheMapAndOkGoesOnWithIt()
	{
		PlayerPrefs.SetString("prologueScenarioIdPlayedLast", "00_01_02_01_02");
		csGameManager gm = Map();
		// A prologue left at its ending builds no cells; the popup comes first.
		Assert.Empty(Cells());
		Assert.Equal("The prologue goes on from its ending.", Label("MainRoot/Popup/_message"));
		Tap("Popup", "OnOK");
		// OK asks to load the prologue scenario played last.
		Assert.Equal("00_01_02_01_02", gm.CheckSwapData<csLoadStorySwapData>().SceMasterId);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheFirstShowListsNewSideStoriesThenOffersTheStoryLeftOff()
	{
		// An unread ending is gone on with by its file's stage, which means that ending.
		PlayerPrefs.SetString("stageIdPlayedLast", "01_01_01");
		PlayerPrefs.SetString("scenarioIdPlayedLast", "01_01_01_01_04");
		csGameManager gm = Map();
		Assert.Equal("New side stories are open:\n\nFile 1", Label("MainRoot/Popup/_message"));
		Tap("Popup", "OnOK");
		Assert.Equal("Go on with the story you were reading?", Label("MainRoot/Popup/_message"));
		// Yes opens the scenario left off at, not the stage's first one.
		Tap("Popup", "OnYES");
		Assert.True(GameScene.Reach("Story"));
		Assert.Equal("01_01_01_01_04", gm.CheckSwapData<csStorySwapData>().StoryData.SceneMasterId);

		// Only the first show lists them.
		Map(gm);
		// A second visit to the map shows no popup.
		Assert.Null(GameObject.Find("MainRoot/Popup"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PageButtonsStepTheCellsOpenTheNoticeAndOptionsAndClosingAFileReloadsTheList()
	{
		Map();
		Tap("MapPage", "OnPressedPageNext");
		// Next from the first cell centres the second.
		Assert.Equal("01_01_01", Centered().name);
		Tap("MapPage", "OnPressedPagePrev");
		Tap("MapPage", "OnPressedPagePrev");
		// The second Prev is already at the first cell and stays there; it does not wrap to the
		// last.
		Assert.Equal("00_01_02", Centered().name);

		Tap("MapPage", "OnPressedNoticeButton");
		Assert.NotNull(Object.FindObjectOfType<csWebviewPopup>());
		Assert.False(Badge().activeSelf);
		// Opening the notice hides the badge and stores 3 as the latest notice index seen.
		Assert.Equal(3, PlayerPrefs.GetInt("userkeydetect2notice_latestidx"));

		Tap("MapPage", "OnEtc");
		Assert.Equal("Options", Label("MainRoot/Detect2OptionPopup(Clone)/_labelTitle"));

		OpenFile("01_01_02");
		Tap("FilePage(Clone)", "OnClose");
		Host.Run(0.5f);
		Assert.Null(csSumatoriFilePage.Instance);
		Assert.Equal(1f, Page().GetComponent<UIWidget>().alpha);
		// Closing the file page fades the map back in, reloads the list and keeps the centre on
		// the file just closed; the badge stays off.
		Assert.Equal(new[] { "00_01_02", "01_01_01", "01_01_02" }, Cells());
		Assert.Equal("01_01_02", Centered().name);
		Assert.False(Badge().activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CloseGoesHomeToTheMapHelpMovesToHelpAndBreakGoesToTheTopPage()
	{
		csGameManager gm = Map();
		csSumatoriMapPage before = Page();
		Tap("MapPage", "OnClose");
		// Close rebuilds the map page as a fresh instance carrying plain swap data.
		Assert.True(Host.RunUntil(() => Page() != null && Page() != before && Cells().Length == 3));
		Assert.Equal(typeof(csSceneSwapData), gm.SwapData.GetType());

		Tap("MapPage", "OnHelp");
		Assert.True(GameScene.Reach("Help"));
		// Help receives map swap data whose previous init type is 5.
		Assert.Equal(5, Assert.IsType<csStoryMapMoneySwapData>(gm.SwapData).ScenePrevInitType);
		gm.MovePrevScene();
		Assert.True(GameScene.Reach("StoryMap"));

		// Break goes to the top page.
		Tap("MapPage", "OnBreak");
		Assert.True(GameScene.Reach("Toppage"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheMapTutorialStartsOnTheFirstShowAndItsEndPlaysTheFileOpened()
	{
		csGameManager gm = GameScene.Top(); // a new player, whose tutorials the server lists
		// The player is no longer on the first play, so the map tutorial can start.
		gm.GameInfo.UserInfo.IsFirstTimePlay = false;

		Map(gm);
		Assert.Equal("Tap a file on the map to read its case.", Label("MainRoot/Tutorial(Clone)/_labelText"));
		// Neither notices nor the side stories' list come over a tutorial.
		Assert.Null(Page().GetComponent<csNoticeController>());
		Assert.Null(GameObject.Find("MainRoot/Popup"));

		OpenFile("01_01_02");
		Tap("Tutorial(Clone)", "OnNext");
		Assert.Equal("Then tap Play.", Label("MainRoot/Tutorial(Clone)/_labelText"));
		// The last tutorial step plays the file that was opened.
		Tap("Tutorial(Clone)", "OnNext");
		Assert.Equal("01_01_02", gm.CheckSwapData<csLoadStorySwapData>().SceMasterId);
		// Once done, the map tutorial is not prepared again.
		Assert.False(csTutorialManager.PrepareCheckTutorial(csTutorialMasterInfo.StartType.SumatoriShowMap, string.Empty));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AMapTutorialShownKeepsTheTutorialOfTheProloguesEndingForLater()
	{
		// Builds a tutorial master entry with an empty start parameter.
		csTutorialMasterInfo Tutorial(string id, string startType)
		{
			return new csTutorialMasterInfo(new Dictionary<string, string> { { "id", id }, { "start_type", startType }, { "start_param", "" } });
		}
		csGameManager gm = GameScene.Top();
		Restart("\"The true ending\",\"status\":\"U\"", "\"The true ending\",\"status\":\"Z\"");
		csTutorialManager.Init(new List<csTutorialMasterInfo> { Tutorial("2", "SumatoriShowMap"), Tutorial("3", "SumatoriMapClearFile00") });

		Map(gm);
		Assert.Equal("Tap a file on the map to read its case.", Label("MainRoot/Tutorial(Clone)/_labelText"));
		// The prologue-ending tutorial is still pending after the map tutorial was shown.
		Assert.True(csTutorialManager.PrepareCheckTutorial(csTutorialMasterInfo.StartType.SumatoriMapClearFile00, string.Empty));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheGroupPopupListsTheStorysGroupsAndYesOnOneMovesToItsReadyScreen()
	{
		csGameManager gm = Top();
		List<StoryInfoDetect.SceneGroupInfo> groups = gm.GameInfo.getCurrentStoryInfo<StoryInfoDetect>().ListGroup;
		// Groups are added straight into the current story's info, before the popup reads them.
		groups.Add(new StoryInfoDetect.SceneGroupInfo("1", "Chapter 1"));
		groups.Add(new StoryInfoDetect.SceneGroupInfo("2", "Chapter 2"));
		csSelectStoryGroupPop popup = csSelectStoryGroupPop.createFromFrefab();
		Host.Run(0.1f);
		csStoryGroupItem[] items = popup.GetComponentsInChildren<csStoryGroupItem>();
		Assert.Equal(new[] { "Chapter 1", "Chapter 2" }, items.Select(i => i.transform.Find("_labelTitle").GetComponent<UILabel>().text));

		items[1].OnMoveStory();
		Host.Step();
		// Picking a group asks to confirm with its name, and the button reads Yes.
		Assert.Equal(("Chapter 2", "Yes"), (Label("MainRoot/Popup/_message"), Label("MainRoot/Popup/_yesLabel")));
		Tap("Popup", "OnYES");
		Assert.True(GameScene.Reach("ReadyStory"));
		// Yes moves to ReadyStory with the chosen group's id.
		Assert.Equal("2", Assert.IsType<csReadyStorySwapData>(gm.SwapData).DetectData.GroupId);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheReinvestigationCellShowsItsThumbnailAndPlayedMarkFadesInAndReportsItsTap()
	{
		Host.RegisterScene("Result", () => new GameObject("Cell", typeof(csSumatoriStoryResultReinvestigationCell)));
		Host.LoadScene("Result");
		var cell = Object.FindObjectOfType<csSumatoriStoryResultReinvestigationCell>();
		// The thumbnail is loaded from THUMB, and the played mark is shown because IsRead is true.
		cell.setData(new ReinvestigationData { Thumbnail = "scene03", IsRead = true });
		csSumatoriStoryResultReinvestigationCell tapped = null;
		cell.evTouchItem += c => tapped = c;
		Host.Step();

		UITexture texture = cell.transform.Find("_texture").GetComponent<UITexture>();
		UISprite played = cell.transform.Find("_spritePlayed").GetComponent<UISprite>();
		Assert.Equal("THUMB/scene03", texture.mainTexture.name);
		Assert.True(played.gameObject.activeSelf);
		// The played mark starts invisible and becomes visible only through a fade.
		Assert.Equal(0f, played.alpha);

		// Fading from 0 to 1 brings the thumbnail and the mark in together.
		cell.DoAlpha(0f, 1f);
		Host.Run(0.5f);
		Assert.Equal((1f, 1f), (texture.alpha, played.alpha));
		// Fading the thumbnail out leaves the marks as they are.
		cell.DoAlpha(1f, 0.5f);
		Host.Run(0.5f);
		Assert.Equal((0.5f, 1f), (texture.alpha, played.alpha));

		// A tap raises evTouchItem with the cell itself.
		cell.OnTouchItem();
		Assert.Same(cell, tapped);
		Assert.Empty(Host.Exceptions);
	}
}
