/*
 * Loads one doubt-action picture under a parent, hidden at alpha 0, then after the info's delay
 * fades it in over kFADE_TIME through a tween that calls updateAlpha by name. Start reads _info,
 * which createInstanceFromPrefab sets right after loading, before Unity runs Start.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// One picture of a doubt action (Prefabs/Story/DoubtPartActionItem): the action's image, coming
/// in after its delay.
/// </summary>
public class csDoubtPartActionItem : MonoBehaviour
{
	private const string kPREFAB = "Prefabs/Story/DoubtPartActionItem";
	private const string kPATH_IMAGE = "STORY/";
	private const float kFADE_TIME = 0.3f;

	private csDoubtPartActionInfo _info;

	public static csDoubtPartActionItem createInstanceFromPrefab(GameObject parent, csDoubtPartActionInfo info)
	{
		csDoubtPartActionItem item = csAssistFunc.LoadResObj(parent, kPREFAB).GetComponent<csDoubtPartActionItem>();
		item._info = info;
		UITexture texture = item.GetComponent<UITexture>();
		texture.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(kPATH_IMAGE + info.Image);
		// Starts hidden so the picture stays invisible through its delay.
		texture.alpha = 0f;
		return item;
	}

	IEnumerator Start()
	{
		yield return new WaitForSeconds(_info.Delay);
		iTweenManager.PlayWithHashTable(0f, 1f, kFADE_TIME, 0f, "updateAlpha", iTween.EaseType.linear.ToString(), iTween.LoopType.none, gameObject, null, null);
	}

	private void updateAlpha(float alpha)
	{
		GetComponent<UITexture>().alpha = alpha;
	}
}
