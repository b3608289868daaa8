/*
 * Tests the path from the story map's request to the opened story: the move into LOAD_STORY shows
 * the loading screen, fetches the scenario from the test server, parses its rows and choices,
 * downloads images and moves on to Story with a csStorySwapData. Other tests cover the parts that
 * path relies on: sprite cell parsing, recording of used positions, story saves found by scenario
 * or stage, the loading screen's parenting, the download manager's version check and the texture
 * loader's progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using State = csGameManager.SceneState;
using Sprite = SceneData.SpriteData;

public class LoadStoryTests : ServerTest
{
	/// <summary>
	/// A scenario id with five parts; the stage-save test below finds its save by the first three
	/// parts.
	/// </summary>
	private const string kID = "01_01_01_01_01";

	// What the story map does when a scenario is played; then the loaded story's data.
	private static csStoryDatas LoadFromMap(string sceMasterId = kID)
	{
		csGameManager gm = GameScene.Top();
		gm.MoveScene(State.LOAD_STORY, new csLoadStorySwapData(State.STORY_MAP, 0, 0, sceMasterId));
		// The swap data turns into csStorySwapData once loading is over, which can be before the
		// Story scene has loaded.
		Assert.True(Host.RunUntil(() => gm.CheckSwapData<csStorySwapData>() != null));
		return gm.CheckSwapData<csStorySwapData>().StoryData;
	}

	private static string Documents(string file) { return ResourcesLoadFromLocal.pathForDocumentsFile(file); }

	[Fact]
	public void LoadStoryShowsTheLoadingScreenFetchesAndParsesTheScenarioAndOpensTheStory()
	{
		csGameManager gm = GameScene.Top();
		gm.MoveScene(State.LOAD_STORY, new csLoadStorySwapData(State.STORY_MAP, 0, 0, kID));
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<csStoryLoading>() != null));
		Assert.True(GameScene.Reach("Story"));

		csStorySwapData data = gm.CheckSwapData<csStorySwapData>();
		csStoryDatas datas = data.StoryData;
		Assert.Equal(kID, datas.SceneMasterId);
		// Page markers per row; the fifth row, "J", links to row 30.
		Assert.Equal(new[] { "", "", "S", "", "J", "D", "", "Q" }, datas.getDataList().Select(r => r.page));
		Assert.Equal("30", datas.getDataList()[4].link);
		Assert.Equal(new[] { "10", "20" }, datas.getSelectList().Where(s => s.localId == "c1").Select(s => s.link));
		Assert.Equal(State.STORY_MAP, data.PrevScene);
		// Eight rows and two choices are parsed from the scenario.
		Assert.Contains("LoadStory: scenario " + kID + " parsed, 8 rows, 2 choices", Host.Logs);
		Assert.Null(Object.FindObjectOfType<csStoryLoading>());
		// Images needed before the story are downloaded into the documents STORY folder, while
		// bg03 is left for after the story opens.
		Assert.True(File.Exists(Documents("STORY/bg02.zmg")));
		Assert.Equal("bg03.zmg", datas.getAfterDownloadList().Single().FilenameWithEx);
		Assert.NotNull(C.MAINROOT().transform.Find("StoryContents(Clone)"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AScenarioTheServerRefusesShowsTheErrorAndOkGoesToTheOpening()
	{
		csGameManager gm = GameScene.Top();
		RefuseAll();
		gm.MoveScene(State.LOAD_STORY, new csLoadStorySwapData(State.STORY_MAP, 0, 0, kID));
		// A refused scenario shows this error, and OK goes to Opening instead of Story.
		Assert.Equal("The story could not be loaded. Please try again later.", GameScene.Answer("OnOK"));
		Assert.True(GameScene.Reach("Opening"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void RowsSplitTheirSpritesAndTheDetectScenarioKeepsItsSuspectsAndProgress()
	{
		// The loaded data is the detect subclass, which also carries suspects, group and row
		// counts.
		csStoryDatasDetect datas = (csStoryDatasDetect)LoadFromMap();
		SceneData first = datas.getDataList()[0], second = datas.getDataList()[1], seventh = datas.getDataList()[6];

		Assert.Equal(("ch01", "C"), (first.img[0].imgKey, first.img[0].position));
		Assert.Equal(("bg01", Sprite.SpriteType.BG), (first.bg[0].Fullname, first.bg[0].type));
		// An empty background cell leaves its slot null.
		Assert.Null(first.bg[1]);
		Assert.True(second.img[2].IsNullOrEmpty());
		// An empty image cell still keeps the position from its key column, "L1(2)".
		Assert.Equal("L1(2)", second.img[2].position);
		// An image cell with eye and mouth parts yields two names built from the base name,
		// ch02_eye1 and ch02_mouth1.
		Assert.Equal(("ch02_eye1", "ch02_mouth1", "R"), (seventh.img[1].Fullname, seventh.img[1].FullnameMouse, seventh.img[1].position));
		// Positions are listed once each, in first-use order, with "L1(2)" recorded as L1.
		Assert.Equal(new[] { "C", "L1", "R" }, datas.ListUsedPosKey);

		Assert.Equal(new[] { "1", "2" }, datas.ListSuspect.Select(s => s.SuspectId));
		Assert.Equal("40", datas.ListSuspect[0].Link);
		Assert.Equal("1", datas.GroupId);
		// The stage has 24 rows, and this scenario's current row count is 8.
		Assert.Equal((24, 8), (datas.StageRowCount, datas.CurrentRowCount));
	}

	[Fact]
	public void PositionsComeFromTheCellOrTheKeyAndAPositionIsRecordedOnce()
	{
		Sprite[] sprites = new Sprite[3];
		// A key column value, R1, takes over the position written in the cell (L2); "NONE" gives a
		// none sprite and an empty cell leaves null.
		csLoadStoryManager.setSceneData(new[] { "front:rear:L2", "NONE", "" }, new[] { "R1", "", "" }, ref sprites, Sprite.SpriteType.EFFECT_CG, 3);
		Assert.Equal(("front", "rear", "R1"), (sprites[0].frontImgFilename, sprites[0].rearImgFilename, sprites[0].position));
		Assert.True(sprites[1].isNone());
		Assert.Null(sprites[2]);

		var used = new List<string> { "R1" };
		// Positions from the key column are added before those from cells; R1(3) counts as R1,
		// which is already there and not added twice.
		csLoadStoryManager.checkUsedPosition(new[] { "a:b:c:d:P6:x", "I:k:P3", "x" }, new[] { "R1(3)", "C" , "" }, used);
		// The cells give P6 as the fifth part of the first cell and P3 as the third of the second,
		// while "x" gives nothing.
		Assert.Equal(new[] { "R1", "C", "P6", "P3" }, used);
	}

	[Fact]
	public void AChangedScenarioDeletesTheStorySaveAndTheSameOneKeepsIt()
	{
		csStorySaveManager save = csStorySaveManager.createSaveManager();
		save.SceneMasterId = kID;
		save.save();
		// A cached scenario list with no scenarios in it makes kID count as a changed scenario.
		File.WriteAllText(Documents("cs.ztx"), Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"result\":\"S\",\"res_data\":{\"scenarios\":[]}}")));

		LoadFromMap();
		// The changed scenario deletes the save, and the cache is rewritten with the list the
		// server sent.
		Assert.False(save.load());
		Assert.Contains("Steam hangs", Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(Documents("cs.ztx")))));

		save.save();
		Assert.True(GameScene.Reach("Story"));
		C.GM().MoveScene(State.LOAD_STORY, new csLoadStorySwapData(State.STORY_MAP, 0, 0, kID));
		// Waits for the second scenario's parse log; the cache now matches, so the save made in
		// between survives.
		Assert.True(Host.RunUntil(() => Host.Logs.Count(l => l.StartsWith("LoadStory:")) == 2));
		Assert.True(save.load());
	}

	[Fact]
	public void TheSaveIsFoundByItsScenarioOrStageAndKeepsTheLastChoiceOfARow()
	{
		csStorySaveManager save = csStorySaveManager.createSaveManager();
		// The save manager created here is the detect subclass.
		Assert.IsType<csStorySaveManagerDetect>(save);
		save.SceneMasterId = kID;
		save.setCurrentIdx("7");
		save.addSelectInfo("c1", "101", "10");
		// A second choice on the same row replaces the first: link 20 and select info 102 are what
		// load back.
		save.addSelectInfo("c1", "102", "20");
		save.save();

		// The stage save finds the scenario's save by its first three id parts; another stage,
		// 01_01_02, finds none.
		csStorySaveManagerKaitou stage = new csStorySaveManagerKaitou { SceneMasterId = "01_01_01" };
		Assert.True(stage.load());
		Assert.Equal(("7", "20", "102"), (stage.Idx, stage.getOldSelectedLink("c1"), stage.SelectInfo));
		stage.SceneMasterId = "01_01_02";
		Assert.False(stage.load());
		// Reset removes the save, so load fails.
		save.reset();
		Assert.False(save.load());
	}

	[Fact]
	public void TheLoadingScreenGoesUnderAnOpenPopupAndAwayWhenTheSceneIsNoLongerLoadStory()
	{
		csGameManager gm = GameScene.Top();
		gm.eSceneState = State.LOAD_STORY;
		Directory.CreateDirectory(Documents("THUMB"));
		File.WriteAllText(Documents("THUMB/loading01.zmg"), "image");
		csPopup.showPopupOK(string.Empty, string.Empty, "Wait", null, null);
		GameObject popup = GameObject.Find("Popup");
		// With the popup at depth 3, the loading screen is shown at depth 4.
		popup.GetComponent<UIPanel>().depth = 3;
		Transform loadingRoot = GameObject.FindWithTag("Loading").transform;

		csStoryLoading loading = csStoryLoading.Show();
		Assert.Equal(4, loading.GetComponent<UIPanel>().depth);
		// The loading image comes from the documents THUMB folder.
		Assert.Equal("loading01", loading.GetComponentInChildren<UITexture>().mainTexture.name);
		Assert.Same(loadingRoot, loading.transform.parent);
		Host.Step();
		// One frame later, while the popup is open, the loading screen is moved under MainRoot.
		Assert.Same(C.MAINROOT().transform, loading.transform.parent);

		popup.SendMessage("OnOK");
		Host.Run(0.1f);
		// With the popup closed it goes back under the Loading root.
		Assert.Same(loadingRoot, loading.transform.parent);
		gm.eSceneState = State.STORY;
		Host.Run(0.1f);
		// Once the scene state is no longer LOAD_STORY it is destroyed; Unity's == on a destroyed
		// object gives true.
		Assert.True(loading == null);
	}

	[Fact]
	public void StoryInitilizeSendsTheGameToItsFirstSceneWithoutAGameManagerAndAddsTheStoryWithOne()
	{
		Scenes.Register();
		Host.LoadScene("Story");
		Host.Step();
		// Loading Story without a game manager sends the game back to its first scene, named in
		// the log.
		Assert.Contains(Host.Logs, l => l.Contains("'01_Lannelia'"));

		GameScene.Start();
		Host.LoadScene("Story");
		// With a manager present, the story adds exactly one child under MainRoot.
		Assert.Equal(1, C.MAINROOT().transform.childCount);
	}

	[Fact]
	public void DownloadsSkipAFileThereAtItsVersionAndAFailureIsRetriedInRetryMode()
	{
		csDownloadManager downloads = new GameObject("Downloads").AddComponent<csDownloadManager>();
		string url = Server.Url + "/apiResource/storyImage/bg09.zmg";
		// Version 2 with no file there yet: the file downloads.
		downloads.addDownloadStoryTexture(url, "STORY/", "bg09.zmg", 2, 640, 1136, null, null);
		Assert.True(Host.RunUntil(() => !downloads.checkHaveDownloadCount()));
		File.WriteAllText(Documents("STORY/bg09.zmg"), "kept");
		downloads.addDownloadStoryTexture(url, "STORY/", "bg09.zmg", 2, 640, 1136, null, null);
		// The file is already there at version 2, so nothing is queued.
		Assert.False(downloads.checkHaveDownloadCount());
		// A higher version, 3, downloads again and overwrites the kept file.
		downloads.addDownloadStoryTexture(url, "STORY/", "bg09.zmg", 3, 640, 1136, null, null);
		Assert.True(Host.RunUntil(() => !downloads.checkHaveDownloadCount()));
		Assert.Equal("image bg09.zmg", File.ReadAllText(Documents("STORY/bg09.zmg")));

		downloads.IsRetryMode = true;
		downloads.addDownloadStoryTexture(Server.Url + "/missing", "STORY/", "x.zmg", 1, 640, 1136, null, null);
		Host.Run(0.3f);
		// In retry mode a failed download stays queued rather than being dropped.
		Assert.True(downloads.checkHaveDownloadCount());
		downloads.stopAllDownload();
		// Stopping clears the queue.
		Assert.False(downloads.checkHaveDownloadCount());
	}

	[Fact]
	public void TheStorysImagesLoadFromTheDocumentsFolderAndMissingArtIsABlankPlaceholder()
	{
		Directory.CreateDirectory(Documents("STORY"));
		File.WriteAllText(Documents("STORY/bg01.zmg"), "image");
		csStoryDataManager textures = new csStoryDataManager();
		csStoryResourceLoadManager loader = new GameObject("Loader").AddComponent<csStoryResourceLoadManager>();
		loader.Init(textures);
		List<int> progress = new List<int>();
		string finished = null;
		loader.evProgress += p => progress.Add(p);
		loader.evFinished += key => finished = key;
		Sprite bg = new Sprite(), ch = new Sprite();
		bg.Init("bg01", Sprite.SpriteType.BG, string.Empty);
		// This cell names a base, eye, mouth and position, giving the textures ch02_eye1 and
		// ch02_mouth1.
		ch.Init("ch02:eye1:mouth1:R:x", string.Empty);

		loader.startLoadFromStory(new List<Sprite> { bg, ch }, "storyUpdate");
		Assert.True(Host.RunUntil(() => finished == "storyUpdate"));
		// Three textures, so each load adds a third: 33, 66 (2/3 truncated), then 100.
		Assert.Equal(new[] { 33, 66, 100 }, progress);
		Assert.Equal(new[] { "ch02_eye1", "ch02_mouth1" }, textures.listFailLoadList);
		// The missing eye and mouth are listed as failed, yet texture data still exists for them
		// as blank placeholders.
		Assert.True(textures.isHaveTexData("bg01") && textures.isHaveTexData("ch02_mouth1"));
	}
}
