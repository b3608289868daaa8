using UnityEngine;

/// <summary>
/// A message box over the current screen (a view under the scene's MainRoot). Each button closes
/// it and calls its callback with the button's key; the close button calls the close callback.
/// </summary>
public class csPopup : MonoBehaviour
{
	public delegate void PopupEvent(string key);

	private const string kPREFAB = "Prefabs/Common/Popup";
	private const string kPREFAB_LSCROLL = "Prefabs/Common/PopupLScroll";

	[SerializeField]
	private UILabel _title;
	[SerializeField]
	private UILabel _subTitle;
	[SerializeField]
	private UILabel _message;
	// The buttons, by their labels.
	[SerializeField]
	private UILabel _okLabel;
	[SerializeField]
	private UILabel _yesLabel;
	[SerializeField]
	private UILabel _noLabel;

	private PopupEvent _evOk;
	private PopupEvent _evYes;
	private PopupEvent _evNo;
	private PopupEvent _evClose;

	public static void showPopup(ePOPUP_TYPE type, string title, string message)
	{
		if (type == ePOPUP_TYPE.YESNO)
			showPopupYESNO(title, string.Empty, message, null, null, null, null, null);
		else
			showPopupOK(title, string.Empty, message, null, null, null);
	}

	public static void showPopupOK(string title, string subTitle, string message, PopupEvent evOk, PopupEvent evClose)
	{
		showPopupOK(title, subTitle, message, evOk, evClose, null);
	}

	public static void showPopupOK(string title, string subTitle, string message, PopupEvent evOk, PopupEvent evClose, string okText)
	{
		showOK(kPREFAB, title, subTitle, message, evOk, evClose, okText);
	}

	// The same with a scrolling message, for long text.
	public static void showPopupLScrollOk(string title, string subTitle, string message, PopupEvent evOk, PopupEvent evClose, string okText)
	{
		showOK(kPREFAB_LSCROLL, title, subTitle, message, evOk, evClose, okText);
	}

	public static void showPopupLScroll(ePOPUP_TYPE type, string title, string message)
	{
		showPopupLScrollOk(title, string.Empty, message, null, null, null);
	}

	public static void showPopupYESNO(string title, string subTitle, string message, PopupEvent evYes, PopupEvent evNo, PopupEvent evClose, string yesText, string noText)
	{
		csPopup popup = create(kPREFAB, title, subTitle, message, evClose);
		popup._evYes = evYes;
		popup._evNo = evNo;
		popup.showButton(popup._yesLabel, yesText, "YES");
		popup.showButton(popup._noLabel, noText, "NO");
	}

	public static void showPopupYESNO(string title, string subTitle, string message, PopupEvent evYes, PopupEvent evNo, string yesText, string noText)
	{
		showPopupYESNO(title, subTitle, message, evYes, evNo, null, yesText, noText);
	}

	// The popups sized to their message: headless, the same popups.
	public static void showFitPopupOK(string title, string subTitle, string message, PopupEvent evOk, PopupEvent evClose)
	{
		showPopupOK(title, subTitle, message, evOk, evClose);
	}

	public static void showFitPopupYESNO(string title, string subTitle, string message, PopupEvent evYes, PopupEvent evNo, string yesText, string noText)
	{
		showPopupYESNO(title, subTitle, message, evYes, evNo, yesText, noText);
	}

	// The depth of the frontmost open popup's panel (0 with none), for a screen that must show above it.
	public static int getForegroundDepth()
	{
		int depth = 0;
		foreach (csPopup popup in FindObjectsOfType(typeof(csPopup)))
		{
			UIPanel panel = popup.GetComponent<UIPanel>();
			if (panel != null && panel.depth > depth)
				depth = panel.depth;
		}
		return depth;
	}

	private static void showOK(string prefab, string title, string subTitle, string message, PopupEvent evOk, PopupEvent evClose, string okText)
	{
		csPopup popup = create(prefab, title, subTitle, message, evClose);
		popup._evOk = evOk;
		popup.showButton(popup._okLabel, okText, "OK");
	}

	private static csPopup create(string prefab, string title, string subTitle, string message, PopupEvent evClose)
	{
		GameObject go = csAssistFunc.LoadResObj(C.MAINROOT(), prefab);
		go.name = "Popup";
		csPopup popup = go.GetComponent<csPopup>();
		popup._title.text = title;
		popup._subTitle.text = subTitle;
		popup._message.text = message;
		popup._evClose = evClose;
		popup._okLabel.gameObject.SetActive(false);
		popup._yesLabel.gameObject.SetActive(false);
		popup._noLabel.gameObject.SetActive(false);
		return popup;
	}

	// A button given no text shows its own name (OK, YES, NO).
	private void showButton(UILabel label, string text, string defaultText)
	{
		label.text = string.IsNullOrEmpty(text) ? defaultText : text;
		label.gameObject.SetActive(true);
	}

	void OnOK()
	{
		close(_evOk, "OK");
	}

	void OnYES()
	{
		close(_evYes, "YES");
	}

	void OnNO()
	{
		close(_evNo, "NO");
	}

	void OnClose()
	{
		close(_evClose, "CLOSE");
	}

	private void close(PopupEvent ev, string key)
	{
		Destroy(gameObject);
		if (ev != null)
			ev(key);
	}
}
