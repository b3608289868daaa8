using UnityEngine;

/// <summary>
/// A short message over the bottom of the screen, which goes by itself after a while.
/// </summary>
public class csBottomMessagePop : MonoBehaviour
{
	public enum IconType
	{
		None,
	}

	private const float kSHOW_SECONDS = 2f;

	[SerializeField]
	private UILabel _labelMessage;

	public static void showMessage(IconType icon, string message)
	{
		csBottomMessagePop pop = csAssistFunc.LoadTargetProjectPrefab<csBottomMessagePop>(C.MAINROOT(), "Common", "BottomMessagePop");
		pop._labelMessage.text = message;
	}

	void Start()
	{
		Destroy(gameObject, kSHOW_SECONDS);
	}
}
