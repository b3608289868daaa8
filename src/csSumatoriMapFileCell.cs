using UnityEngine;

/// <summary>
/// One file on the story map, named after its stage: the file's title and thumbnail. A tap reports
/// the stage and the file.
/// </summary>
public class csSumatoriMapFileCell : MonoBehaviour
{
	public delegate void ItemSelect(DetectStageData data, DetectFileData fileData);

	public event ItemSelect evItemSelect;

	private const string kPREFAB = "Prefabs/StoryMap/MapFileCell";

	[SerializeField] private UILabel _labelTitle;
	[SerializeField] private UITexture _texThumbnail;

	private DetectStageData _stageData;
	private DetectFileData _fileData;

	public static csSumatoriMapFileCell getItem(GameObject parent, DetectStageData stageData, DetectFileData fileData)
	{
		csSumatoriMapFileCell item = csAssistFunc.LoadResObj(parent, kPREFAB).GetComponent<csSumatoriMapFileCell>();
		item.name = stageData.StageID;
		item._stageData = stageData;
		item._fileData = fileData;
		item._labelTitle.text = fileData.StageTitle;
		item._texThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + fileData.Thumbnail);
		return item;
	}

	public void OnSelect()
	{
		if (evItemSelect != null)
			evItemSelect(_stageData, _fileData);
	}
}
