using UnityEngine;

/// <summary>
/// A web page shown in the web view under a header image (a view under the scene's MainRoot). The
/// page closes it by sending "close", or the close button does.
/// </summary>
public class csWebviewPopup : MonoBehaviour, IWebviewCallback
{
	private const string kPREFAB = "Prefabs/Common/WebviewPopup";
	private const string kMSG_CLOSE = "close";

	[SerializeField]
	private UITexture _header;

	public static void ShowPageWithHeader(string url, string headerImagePath)
	{
		csAssistFunc.LoadResObj(C.MAINROOT(), kPREFAB).GetComponent<csWebviewPopup>().showPage(url, headerImagePath);
	}

	// The page fills the screen below the header.
	protected void showPage(string url, string headerImagePath)
	{
		_header.mainTexture = Resources.Load(headerImagePath, typeof(Texture)) as Texture;
		csWebView.loadurl(url, this, _header.height);
	}

	public void callback(string message)
	{
		if (message == kMSG_CLOSE)
			OnClose();
	}

	public void callbackError(string error)
	{
		Debug.Log("WEB VIEW ERROR = " + error);
	}

	public void OnClose()
	{
		csWebView.CloseWebview();
		Destroy(gameObject);
	}
}
