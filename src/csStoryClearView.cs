using System.Collections;
using UnityEngine;

/// <summary>
/// The clear of a stage over the story (Prefabs/Story/ClearView): the clear animation of the
/// ending reached, then what comes next; for a stage bought free, its clear message.
/// </summary>
public class csStoryClearView : MonoBehaviour
{
	private const float kANIMATION_TIME = 2f;

	[SerializeField] private GameObject _objClearStageMessage;

	public csStory Story { get; set; }

	void Awake()
	{
		_objClearStageMessage.SetActive(false);
	}

	public void clearStageMessage()
	{
		_objClearStageMessage.SetActive(true);
	}

	public void PlayAnimation(DetectFileData fileData, DetectScenarioType type, System.Action onEnd)
	{
		StartCoroutine(playClear(type.ToString(), onEnd));
	}

	// The clip of the ending ("Anim_Clear_Ending", "Anim_Clear_AnotherEnding"), then onEnd.
	private IEnumerator playClear(string ending, System.Action onEnd)
	{
		Animation anim = GetComponent<Animation>();
		if (anim != null)
		{
			anim.Play("Anim_Clear_" + ending);
		}
		yield return new WaitForSeconds(kANIMATION_TIME);
		if (onEnd != null)
		{
			onEnd();
		}
	}
}
