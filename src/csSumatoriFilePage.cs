using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A file's page over the story map (a view under the scene's MainRoot): the file's title and the
/// scenario it goes on with. Play hands the stage, the file and that scenario to the map; close
/// takes the page away and tells the map.
/// </summary>
public class csSumatoriFilePage : MonoBehaviour
{
	public delegate void PlayEvent(DetectStageData stageData, DetectFileData fileData, DetectScenarioData scenarioData);

	private const string kPREFAB = "Prefabs/StoryMap/FilePage";

	[SerializeField] private UILabel _labelTitle;
	[SerializeField] private UILabel _labelScenario;

	private Action _evClose;
	private PlayEvent _evPlay;

	// The page open now; null when none is.
	public static csSumatoriFilePage Instance { get; private set; }

	public DetectStageData stageData { get; private set; }
	public DetectFileData fileData { get; private set; }
	public DetectScenarioData scenarioData { get; private set; }

	public static void Show(csStoryMapDetectSwapData swapData, DetectStageData stageData, DetectFileData fileData, Action evClose, PlayEvent evPlay)
	{
		csSumatoriFilePage page = csAssistFunc.LoadResObj(C.MAINROOT(), kPREFAB).GetComponent<csSumatoriFilePage>();
		Instance = page;
		page.stageData = stageData;
		page.fileData = fileData;
		// The file goes on with its first open scenario not read yet, or else starts again.
		page.scenarioData = fileData.ScenarioList.OrderBy(s => s.Sort).FirstOrDefault(s => s.IsLock == "0" && s.SceStatus == "U")
			?? fileData.ScenarioList.OrderBy(s => s.Sort).First();
		page._evClose = evClose;
		page._evPlay = evPlay;
		page._labelTitle.text = fileData.StageTitle;
		page._labelScenario.text = page.scenarioData.SceStageTitle;

		// Init type 15 comes from a first bad ending: the tutorial the map prepared runs over the page.
		if (swapData != null && swapData.SceneInitType == 15)
			csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.SumatoriLiarsFromBadEnding, string.Empty);
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void OnPlay()
	{
		_evPlay(stageData, fileData, scenarioData);
	}

	public void OnClose()
	{
		Destroy(gameObject);
		_evClose();
	}
}
