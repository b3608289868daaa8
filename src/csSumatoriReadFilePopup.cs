using System;

/// <summary>
/// The SUMATORI look of the popup that asks whether to read the next file.
/// </summary>
public class csSumatoriReadFilePopup : csStoryReadFilePopup
{
	public static new void Show(string thumbnail, DetectScenarioData scenarioData, Action evRead, Action evClose)
	{
		show("Prefabs/Story/SumatoriReadFilePopup", thumbnail, scenarioData, evRead, evClose);
	}
}
