using UnityEngine;

/// <summary>
/// The options popup under its title (a view under the scene's MainRoot); close takes it away.
/// </summary>
public class csDetect2OptionPopup : MonoBehaviour
{
	private const string kPREFAB = "Prefabs/Common/Detect2OptionPopup";

	[SerializeField] private UILabel _labelTitle;

	public static csDetect2OptionPopup GetPopupWithTitle(string title)
	{
		csDetect2OptionPopup popup = csAssistFunc.LoadResObj(C.MAINROOT(), kPREFAB).GetComponent<csDetect2OptionPopup>();
		popup._labelTitle.text = title;
		return popup;
	}

	public void OnClose()
	{
		Destroy(gameObject);
	}
}
