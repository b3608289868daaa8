/*
 * Plays scenarios end to end against the test server. Each test reaches the story map, moves to a
 * story by id, and then taps, picks choices and uses menus as a player would. It checks the typed
 * text, the scene reached next, and what the server recorded or logged. Shown waits until a row is
 * fully typed and the story is waiting for input, and Tap always waits for that before it clicks.
 * Pick waits for the choice buttons before it sends a number. PlayAndPick combines these into the
 * path that runs from the start to the choice.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using State = csGameManager.SceneState;

public class StoryTests : ServerTest
{
	/// <summary>
	/// The first scenario of the first file. Rows 1 to 3 lead to a choice: 1 goes to row 4 and 2
	/// goes to the doubt row 6, and both then reach the row "Something does not add up."
	/// </summary>
	private const string kID = "01_01_01_01_01";

	// The map with its file list (as the story's end needs it), then a scenario played as the file
	// page plays it, with auto play off (it is on until the player turns it off) at the normal speed.
	private static csStory Play(string sceMasterId = kID)
	{
		Map();
		return Again(sceMasterId);
	}

	private static void Map()
	{
		// An empty tutorial list is installed before the move. The map then gets half a second to
		// settle before a story is started from it.
		csGameManager gm = GameScene.Top();
		csTutorialManager.Init(new List<csTutorialMasterInfo>());
		gm.SaveStorySettingData(gm.GameInfo.Vibe, false, false);
		gm.MoveScene(State.STORY_MAP, new csStoryMapDetectSwapData(State.STORY_MAP, 11, 11));
		Assert.True(GameScene.Reach("StoryMap"));
		Host.Run(0.5f);
	}

	/// <summary>
	/// Starts the story through the handler the map's file page uses. It waits for LoadStory and
	/// then Story, and returns the story found there.
	/// </summary>
	private static csStory Again(string sceMasterId = kID)
	{
		GameHandlerSumatori.moveToStory(sceMasterId, true);
		Assert.True(GameScene.Reach("LoadStory") && GameScene.Reach("Story"));
		return Object.FindObjectOfType<csStory>();
	}

	private static string Label(Component c, string path) { return c.transform.Find(path).GetComponent<UILabel>().text; }

	private static string Text(csStory story) { return story.Draw.transform.Find("_typeEffect/_label").GetComponent<UILabel>().text; }

	// The row's text once it is all shown and the story waits for the player (a tap, or a choice).
	private static string Shown(csStory story)
	{
		// While a choice is up, the wait requires IsDrawing to hold. Otherwise it requires drawing
		// to have stopped and checkUpdateEnable to be true.
		Assert.True(Host.RunUntil(() => Text(story).Length > 0 && story.Draw.isTypeEffectDone()
			&& (story.isSelectNow ? story.IsDrawing : !story.IsDrawing && story.checkUpdateEnable())));
		return Text(story);
	}

	private static void Tap(csStory story)
	{
		// Clicks only once the row is fully shown, so the tap moves to the next row instead of
		// just completing the typing.
		Shown(story);
		story.OnClick();
	}

	private static void Pick(string number)
	{
		// Waits for the select object to be waiting for a pick, then sends the button number as a
		// string to _selectObj.
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<csSelectObj>().IsWaitForSelect));
		GameObject.Find("_selectObj").SendMessage("OnSelect", number);
	}

	// The story tapped on to its choice, and the pick (1: the owner, to row 4; 2: the guest, to the doubt row 6).
	private static csStory PlayAndPick(string number, string sceMasterId = kID)
	{
		csStory story = Play(sceMasterId);
		Tap(story);
		Tap(story);
		Pick(number);
		return story;
	}

	[Fact]
	public void AStoryTypesItsRowsGoesOnByTapsJumpsToThePickAndItsEndGoesOnToTheFilesNextScenario()
	{
		csStory story = Play();
		Assert.True(Host.RunUntil(() => Text(story).Length > 0));
		Host.Run(0.3f);
		// After 0.3 s the first row is only partly typed: a prefix shorter than 15 characters.
		Assert.True("Steam hangs over the bathhouse.".StartsWith(Text(story)) && Text(story).Length < 15);
		// A click during typing shows the whole row instead of moving on.
		story.OnClick();
		Host.Run(0.1f);
		Assert.Equal("Steam hangs over the bathhouse.", Text(story));
		Tap(story);
		Assert.Equal("Someone was here last night.", Shown(story));
		Tap(story);
		Assert.Equal("Whom do you ask?", Shown(story));
		Assert.Equal(new[] { "The owner", "The guest" }, new[] { "Select1", "Select2" }.Select(n => GameObject.Find(n).GetComponent<UILabel>().text));
		// A click while the choice is up does nothing, and the text stays on the question.
		story.OnClick();
		Host.Run(1f);
		Assert.Equal("Whom do you ask?", Text(story));

		Pick("1");
		Assert.Equal("The owner saw nothing.", Shown(story));
		Tap(story);
		Assert.Equal("Something does not add up.", Shown(story));
		// The owner's path ends with the save manager at row 7.
		Assert.Equal("7", story.SaveMgr.Idx);
		Tap(story);

		// The server opens the file's next scenario and the story goes on to it, the map not between.
		Assert.True(GameScene.Reach("LoadStory") && GameScene.Reach("Story"));
		story = Object.FindObjectOfType<csStory>();
		Assert.Equal("The owner counts the keys twice.", Shown(story));
		Assert.Equal("01_01_01_01_02", C.GM().GameInfo.CurrentStoryInfo.SceMasterId);
		Assert.Equal("The owner", Label(story.UserStatusView, "_labelSubTitle"));

		// Left for the map, the file's page offers the scenario after the one read.
		story.UserStatusView.OnOption();
		story.OptionMenu.SendMessage("OnAbort");
		Assert.True(GameScene.Reach("StoryMap"));
		Host.Run(0.5f);
		// The map item named 01_01_01 is selected to open its file page.
		GameObject.Find("01_01_01").SendMessage("OnSelect");
		Assert.True(Host.RunUntil(() => csSumatoriFilePage.Instance != null));
		Assert.Equal("The owner", Label(csSumatoriFilePage.Instance, "_labelScenario"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AnotherFilePlaysItsOwnRowsTakesItsHpAndItsEndOffersCoinsThatTheUnpaidStoreLeavesThenSellsItsNextPart()
	{
		// File 2's scenario starts from the map, and its status view shows the file title and an
		// HP of 4.
		csStory story = Play("01_01_02");
		Assert.Equal("A rope hangs into the well.", Shown(story));
		Assert.Equal(("File 2", "4"), (Label(story.UserStatusView, "_labelTitle"), Label(story.UserStatusView, "_labelHp")));
		Tap(story);
		Tap(story);

		// After the last row the coin popup opens. A purchase there leaves charged coins at 0 and
		// free coins at 100.
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<csRecommandCoinDetectPopup>() != null));
		csRecommandCoinDetectPopup popup = Object.FindObjectOfType<csRecommandCoinDetectPopup>();
		popup.OnBuyCoin();
		Host.Run(0.5f);
		Assert.Equal((0, 100), (C.GM().GameInfo.StatusInfo.ChargeCoin, C.GM().GameInfo.StatusInfo.FreeCoin));
		popup.OnClose();

		// The file's next part starts it anew, and the file is bought with coins first.
		Assert.Equal("Open this file for 50 coins?", GameScene.Answer("OnYES"));
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<csSumatoriReadFilePopup>() != null));
		// The purchase reaches the server as exactly one buyFile call with the file and the price,
		// leaving 50 of the 100 free coins.
		Assert.Equal(new[] { "buyFile 01_01_02 50" }, Server.Recorded);
		Assert.Equal(50, C.GM().GameInfo.StatusInfo.FreeCoin);
		Object.FindObjectOfType<csSumatoriReadFilePopup>().OnRead();
		// Reading from the popup sets LoadStory's previous scene to the map and starts the file's
		// next part, 01_01_02_01_02.
		Assert.Equal(State.STORY_MAP, C.GM().CheckSwapData<csLoadStorySwapData>().PrevScene);
		Assert.True(GameScene.Reach("LoadStory"));
		Assert.Equal("01_01_02_01_02", C.GM().GameInfo.CurrentStoryInfo.SceMasterId);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AutoPlayAndSkipGoOnWithoutTapsAndTheFastSpeedTypesFaster()
	{
		csStory story = Play();
		Assert.True(Host.RunUntil(() => Text(story).Length > 0));
		Host.Run(0.5f);
		// Characters typed in half a second at the normal speed. This is the baseline the fast
		// speed is compared against below.
		int normal = Text(story).Length;
		story.UserStatusView.OnOption();
		Program.Execute("send _optionMenu OnSpeedSliderChanged 1"); // as typed to the example
		// Auto play is toggled on from the option menu, and closing the menu lets the story
		// continue.
		story.OptionMenu.SendMessage("OnToggleAutoPlay");
		story.OptionMenu.SendMessage("OnClose");
		Assert.True(story.BoolAutoPlayOn);

		// Auto play reaches the row starting with "So" without a tap. Half a second there must
		// type more than two characters beyond the normal baseline.
		Assert.True(Host.RunUntil(() => Text(story).StartsWith("So")));
		Host.Run(0.5f);
		Assert.True(Text(story).Length > normal + 2);
		Assert.True(Host.RunUntil(() => story.isSelectNow));

		// Auto play is toggled back off and skip is set before the pick. Skip alone then carries
		// the story on to LoadStory within 2 seconds.
		story.UserStatusView.OnOption();
		story.OptionMenu.SendMessage("OnToggleAutoPlay");
		story.OptionMenu.SendMessage("OnClose");
		C.GM().GameInfo.SkipON = true;
		Pick("1");
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "LoadStory", 2f));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PausingSavesThePlaceAndTheNextStartsFirstMapOffersToGoOnFromItWithTheChoiceMade()
	{
		csStory story = PlayAndPick("2");
		Assert.Equal("The guest points at the owner.", Shown(story));
		// Pausing the host is what saves the place.
		Host.Pause(true);

		// The run ends; the next start keeps the data folder.
		Host.Reset(DataPath);
		Map();
		// The first popup on the map is acknowledged with OK, and the next one asks whether to
		// resume and is answered yes.
		GameScene.Answer("OnOK");
		Assert.Equal("Go on with the story you were reading?", GameScene.Answer("OnYES"));
		Assert.True(GameScene.Reach("LoadStory") && GameScene.Reach("Story"));
		story = Object.FindObjectOfType<csStory>();
		Assert.Equal("The guest points at the owner.", Shown(story));
		// The resumed story keeps the choice made, stored for c1 as link 20.
		Assert.Equal("20", story.SaveMgr.getOldSelectedLink("c1"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LeavingByTheMenusAbortSendsTheBookmarkWithTheRowAndTheChoices()
	{
		csStory story = PlayAndPick("1");
		Shown(story);
		story.UserStatusView.OnOption();
		story.OptionMenu.SendMessage("OnAbort");
		Assert.True(GameScene.Reach("StoryMap"));
		// Leaving makes exactly one server call, a setSiori whose first value is the current row
		// 4.
		Assert.Equal("setSiori 4 101 10", Server.Recorded.Single());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheMenusHistoryShowsTheRowsReadOldestFirstAndTheStoryWaitsBehindIt()
	{
		csStory story = Play();
		Tap(story);
		Shown(story);
		story.UserStatusView.OnOption();
		// Opening History and closing the menu leaves a popup that lists the rows read, oldest
		// first, one per line.
		story.OptionMenu.SendMessage("OnHistory");
		story.OptionMenu.SendMessage("OnClose");
		Assert.Equal("Steam hangs over the bathhouse.\nSomeone was here last night.", GameObject.Find("MainRoot/Popup/_message").GetComponent<UILabel>().text);
		// The click goes to the history popup, so the story stays on the second row.
		story.OnClick();
		Host.Run(1f);
		Assert.Equal("Someone was here last night.", Text(story));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ADoubtRowPlaysItsDoubtAnimationRecordsItsResultAndGoesOn()
	{
		// The doubt tracking flag is set before playing; the server log is checked below for the
		// result.
		C.IsTestDoubtsTracking = true;
		csStory story = PlayAndPick("2");
		// The guest's path reaches doubt row 6. One step after the tap, the doubt effect is
		// running with the DoubtTrue animation.
		Tap(story);
		Host.Step();
		Assert.True(story.isDoubtEffectNow);
		Assert.Equal("DoubtTrue(Clone)", Object.FindObjectOfType<csDoubtAnimation>().name);
		story.OnClick();
		Assert.True(Host.RunUntil(() => !story.isDoubtEffectNow));
		Assert.Equal("Something does not add up.", Shown(story));
		// The server log holds the scenario id, row 6 and the result D.
		Assert.Contains("recordDoubtResult " + kID + " 6 D", Server.Logs);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AStagesEndShowsTheClearViewThenUnlocksItsEndingAndGoesHome()
	{
		csStory story = Play("00_01_02_01_02");
		Assert.Equal("The letter was never sent.", Shown(story));
		Tap(story);
		Tap(story);
		// The clear view appears after the last row. Nothing is sent to the server while it shows,
		// and the unlock is sent once the map is reached.
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<csStoryClearView>() != null));
		Host.Run(1f);
		Assert.Empty(Server.Recorded);
		Assert.True(GameScene.Reach("StoryMap"));
		Assert.Equal("unlockStageEnd 00_01_02 0", Server.Recorded.Single());
		// The next scenario, 00_01_02_01_03, becomes unlocked in the stored data, where IsLock is
		// compared as the string "0".
		Assert.True(Host.RunUntil(() => C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>().GetScenarioData("00_01_02_01_03").IsLock == "0"));
		Assert.Equal("00_01_02", PlayerPrefs.GetString("stageIdUserWatchedLast"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AStagesEndWhoseEndingsTheServerRefusesToOpenShowsTheErrorAndGoesToTheOpening()
	{
		csStory story = Play("00_01_02_01_02");
		// A later server no longer lists the stage, so it refuses to open the stage's endings.
		Restart("\"sce_stage_id\":\"00_01_02\"", "\"sce_stage_id\":\"00_01_09\"");
		Tap(story);
		Tap(story);
		// The error popup shows the message with code 7405. Once it is acknowledged, the game goes
		// to the Opening scene.
		Assert.Equal("The endings could not be opened.\n(Error code 7405)", GameScene.Answer("OnOK"));
		Assert.True(GameScene.Reach("Opening"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AFilesEndingOffersItsOtherEndingForCoinsAndTheBoughtOnePlays()
	{
		csStory story = PlayAndPick("1", "01_01_01_01_04");
		Tap(story);
		Tap(story);
		// At the end of scenario 01_01_01_01_04 the other ending is offered. A yes buys
		// 01_01_01_01_05 for 50 coins and loads it.
		Assert.Equal("Unlock this ending for 50 coins?", GameScene.Answer("OnYES"));
		Assert.True(GameScene.Reach("LoadStory"));
		Assert.Equal("01_01_01_01_05", C.GM().GameInfo.CurrentStoryInfo.SceMasterId);
		Assert.Equal(new[] { "buyEnding 01_01_01_01_05 50" }, Server.Recorded);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheDebugPanelsSkipSuperSkipJumpReloadAndExitWork()
	{
		C.isDEBUGMODE = true;
		csStory story = Play();
		// Clicks a debug button by name and, after one step, checks that the host registered that
		// button as clicked.
		void Click(string button)
		{
			Host.Click(button);
			Host.Step();
			Assert.Equal(button, Host.ClickedButton);
		}

		// Super skip reaches the choice within 1.5 s. After the pick, the next row stays on screen
		// for a second instead of skipping on.
		Click("SUPERSKIP");
		Assert.True(Host.RunUntil(() => story.isSelectNow, 1.5f));
		Pick("1");
		Assert.Equal("The owner saw nothing.", Shown(story));
		Host.Run(1f);
		Assert.Equal("The owner saw nothing.", Text(story));

		// A jump to index 2 shows the second row.
		Click("JUMP");
		GameObject.Find("_inputIdx").GetComponent<UIInput>().value = "2";
		Object.FindObjectOfType<csStoryDebugRewindPopup>().OnJump();
		Assert.Equal("Someone was here last night.", Shown(story));

		// Reload starts the scenario again from its first row, with the coin label at 100.
		Click("RELOAD");
		Assert.True(Host.RunUntil(() => Text(story) == "Steam hangs over the bathhouse." && story.Draw.isTypeEffectDone()));
		Assert.Equal("100", story.UserStatusView.transform.Find("_labelCoin").GetComponent<UILabel>().text);
		// After SKIPOFF the story still reaches the choice within 1.5 s, and IsSkip is true.
		Click("SKIPOFF");
		Assert.True(Host.RunUntil(() => story.isSelectNow, 1.5f));
		Assert.True(story.IsSkip);

		Click("EXIT");
		Assert.True(GameScene.Reach("Toppage"));
		Assert.Empty(Host.Exceptions);
	}

	// A tap as the story starts, with the start's own step, sets the first row up once: no row is passed over.
	[Fact]
	public void ATapAsTheStoryStartsPassesNoRow()
	{
		csStory story = Play();
		// The click comes on the first evaluation where typing is done and updates are enabled.
		// The row shown afterwards must still be the first.
		Assert.True(Host.RunUntil(() => story.Draw.isTypeEffectDone() && story.checkUpdateEnable()));
		story.OnClick();
		Assert.Equal("Steam hangs over the bathhouse.", Shown(story));
		Tap(story);
		Assert.Equal("Someone was here last night.", Shown(story));
	}

	// The saved place rebuilds the screen from the rows the saved choice led through, not the others.
	[Fact]
	public void ASavedPlaceIsRebuiltAlongTheChoiceMade()
	{
		// Builds a script row under the shared action id c1. Passing a bg name gives the row a
		// first background sprite.
		SceneData Row(int idx, string smallId, string page = null, string link = null, string bg = null)
		{
			var row = new SceneData { idx = idx, small_id = smallId, page = page, action_id = "c1", link = link };
			if (bg != null)
			{
				row.bg[0] = new SceneData.SpriteData();
				row.bg[0].Init(bg, SceneData.SpriteData.SpriteType.BG, string.Empty);
			}
			return row;
		}
		// Six rows with small ids 1, 2, 10, 11, 20 and 30. Rows 1 and 3 set the backgrounds bg01
		// and bg02, and row 4 links to 30.
		List<SceneData> Rows() => new List<SceneData> { Row(1, "1", bg: "bg01"), Row(2, "2", "S"), Row(3, "10", bg: "bg02"), Row(4, "11", "J", "30"), Row(5, "20"), Row(6, "30") };
		csStory.RowData row = new csStory.RowData();
		csStorySaveManager save = csStorySaveManager.createSaveManager();
		// The saved place is idx 6, which is the last row, at list index 5.
		save.setCurrentIdx("6");

		// For each saved link, the rebuilt place lands on list index 5 and takes the background of
		// the rows the link leads through: link 20 gives bg01 and link 10 gives bg02. The rows are
		// rebuilt on each pass. The bg02 result shows that the second addSelectInfo for c1 is the
		// one used.
		foreach (var (link, bg) in new[] { ("20", "bg01"), ("10", "bg02") })
		{
			List<SceneData> rows = Rows();
			save.addSelectInfo("c1", "101", link);
			row.setFirstRow(rows);
			row.setContinueSceneData(save);
			Assert.Equal((5, bg), (row.CurrentIndex, rows[5].bg[0].Fullname));
		}

		// A saved row the script does not hold, past a last row that jumps, is not found.
		save.setCurrentIdx("9");
		row.setFirstRow(new List<SceneData> { Row(1, "1"), Row(2, "2", "J", "30") });
		row.setContinueSceneData(save);
		// CurrentIndex is -1 when the saved row is not found.
		Assert.Equal(-1, row.CurrentIndex);
	}
}
