using UnityEngine;

/// <summary>
/// The debug JUMP popup: the row idx typed in is where the story jumps to (the story's
/// evReturnJumpToIdx).
/// </summary>
public class csStoryDebugRewindPopup : csPopupComponentBase
{
	private const string kPREFAB = "Prefabs/Story/DebugRewindPopup";

	[SerializeField] private UIInput _inputIdx;

	public static void show()
	{
		getComponentFromPrefab(kPREFAB, C.MAINROOT(), 100);
	}

	public void OnJump()
	{
		csStory story = FindObjectOfType<csStory>();
		if (story != null && !string.IsNullOrEmpty(_inputIdx.value))
		{
			story.SendMessage("evReturnJumpToIdx", csAssistFunc.ToInt(_inputIdx.value));
		}
		OnBack();
	}
}
