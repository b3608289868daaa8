using System.Collections;
using UnityEngine;

/// <summary>
/// The scenario's title over the story as it starts (DETECT2, SUMATORI): the stage's title and
/// the scene's, shown for a moment.
/// </summary>
public class csStoryTitleDetect2 : MonoBehaviour
{
	private const string kPREFAB = "Prefabs/Story/StoryTitleDetect2";
	private const float kSHOW_TIME = 2f;

	[SerializeField] private UILabel _labelTitle;
	[SerializeField] private UILabel _labelSubTitle;

	public static void Show(csStoryDatasDetect datas)
	{
		csStoryTitleDetect2 title = csAssistFunc.LoadResObj(C.MAINROOT(), kPREFAB).GetComponent<csStoryTitleDetect2>();
		title._labelTitle.text = datas.StageTitle;
		title._labelSubTitle.text = datas.SceneSubTitle;
	}

	IEnumerator Start()
	{
		yield return new WaitForSeconds(kSHOW_TIME);
		Destroy(gameObject);
	}
}
