/*
 * Static helpers that drive a single WebViewObject and open help pages. loadurl finds or creates a
 * GameObject named "WebViewObject" and initialises it with the caller's callbacks or with the
 * manager stored by setEventClose. It then applies margins, shows the view and loads the URL.
 * CloseWebview and isShowWebview act on the static reference that loadurl stores, so they do
 * nothing or report false until loadurl has run. The Show* methods pick a debug or release URL and
 * open it through csWebviewPopup with a header image.
 */
using UnityEngine;

/// <summary>
/// @brief WebViewObject制御クラス
/// </summary>
public class csWebView : MonoBehaviour
{
	/// <summary>唯一の webViewObject</summary>
	static private csGameManager _target;
	static private WebViewObject webViewObject;
	
	/// <summary>
	/// Stores the manager whose WebviewEvent loadurl uses when no callback is passed, so this must
	/// run before such a loadurl call.
	/// </summary>
	public static void setEventClose (csGameManager target)
	{
		_target = target;		
	}
	
	public static void ShowInformation ()
	{
		csWebInquiry.createInstanceFromPrefab ();
	}
	
	/// <summary>
	/// URLの読み込み
	/// </summary>
	public static void loadurl (string url, IWebviewCallback iCallback = null, int top = 0, int bottom = 0, int right = 0, int left = 0)
	{
	
		// WebViewObjectが生成されていなければ生成
		GameObject webObject = GameObject.Find ("WebViewObject");
		// Looking the object up by name means a repeat call reuses the existing component and
		// initialises it again.
		if (webObject == null) {
			webViewObject = new GameObject ("WebViewObject").AddComponent<WebViewObject> ();
		} else {
			webViewObject = webObject.GetComponent<WebViewObject> ();
		}

		if (iCallback == null) {
			webViewObject.Init (_target.WebviewEvent, null, false);
		} else {
			webViewObject.Init (iCallback.callback, iCallback.callbackError, false);
		}
		// SetMargins takes left, top, right, bottom, but loadurl's parameters come in the order
		// top, bottom, right, left.
		webViewObject.SetMargins (left, top, right, bottom);
		webViewObject.SetVisibility (true);

		webViewObject.LoadURL (url);
		// On every platform except Android, a script is injected that defines window.Unity.call
		// once the page loads. It sends a message by briefly adding an iframe whose src uses the
		// unity: scheme.
		if (Application.platform != RuntimePlatform.Android) {
			webViewObject.EvaluateJS 
				(@"window.addEventListener('load', function() {"
					+ @"	window.Unity = {"
					+ @"		call:function(msg) {"
					+ @"			var iframe = document.createElement('IFRAME');"
					+ @"			iframe.setAttribute('src', 'unity:' + msg);"
					+ @"			document.documentElement.appendChild(iframe);"
					+ @"			iframe.parentNode.removeChild(iframe);"
					+ @"			iframe = null;"
					+ @"		}"
					+ @"	}}, false);");
		}	
	}
	/// <summary>
	/// Webviewを閉じる
	/// </summary>
	static public void CloseWebview ()
	{
		// Returns early when loadurl never ran. Otherwise it hides and removes the webview but
		// leaves the static reference set.
		if (webViewObject == null) {
			return;
		}
		webViewObject.SetVisibility (false);
		webViewObject.removeWebview ();
	}
	/// <summary>
	/// webView表示中か否か
	/// </summary>
	static public bool isShowWebview ()
	{
		bool is_showing = false;
		// Reports false when no webview has been created; otherwise it returns the component's own
		// visibility.
		if (webViewObject != null) {
			is_showing = webViewObject.GetVisibility ();
		}
		
		return	is_showing;
	}
	
	#region definetï¿½Æ‚ï¿½ï¿½ï¿½GameServiceï¿½ÌŽï¿½ï¿½ä¯‚ï¿½ï¿½ÆŒï¿½ï¿½Ê‚ÉŽï¿½ï¿½Ö‚ï¿½pï¿½~

	public static void ShowTerms ()
	{
		csGameManager _gameManager = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		
		string url = string.Empty;
		// In debug mode, the DETECT2 and SUMATORI projects use a fixed development address and
		// other projects read "terms_dev". Release builds use a fixed release address or the
		// "terms" key.
		if (C.isDEBUGMODE) {
			if(C.kPROJECT == C.PROJECT.DETECT2){
				url = "http://dev.gamesite.example/webView/sns_link/eternal_terms.html";
			} else if(C.kPROJECT == C.PROJECT.SUMATORI){
				url = "http://dev.gamesite.example/webView/sns_link/eternal_terms.html";
			} else {
				url = _gameManager.StrMgr.KeyItems.getString ("terms_dev");
			}
		}
		else {
			if( C.kPROJECT == C.PROJECT.DETECT2 ) {
				url = "https://www.gamesite.example/webView/sns_link/eternal_terms.html";
			} else if(C.kPROJECT == C.PROJECT.SUMATORI){
				url = "https://www.gamesite.example/webView/sns_link/eternal_terms.html";
			} else {
				url = _gameManager.StrMgr.KeyItems.getString ("terms");
			}
		}
		
		csWebviewPopup.ShowPageWithHeader(url,"Image/Help/web_service_hed");
	}

	public static void ShowTokusho ()
	{
		csGameManager _gameManager = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		
		string url = string.Empty;
		// In debug mode the key with the _dev suffix is read, and release builds read the plain
		// key, as in the other pages.
		if (C.isDEBUGMODE) {
			url = _gameManager.StrMgr.KeyItems.getString ("tokusho_dev");
		}
		else {
			url =  _gameManager.StrMgr.KeyItems.getString ("tokusho");
		}
		csWebviewPopup.ShowPageWithHeader(url,"Image/Help/web_commercialcode_hed");
	}

	public static void ShowQNA ()
	{
		csGameManager _gameManager = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		
		string url = string.Empty;
		if (C.isDEBUGMODE) {
			url = _gameManager.StrMgr.KeyItems.getString ("qna_dev");
		}
		else {
			url =  _gameManager.StrMgr.KeyItems.getString ("qna");
		}
		csWebviewPopup.ShowPageWithHeader(url,"Image/Help/web_question_hed");
	}
	
	public static void ShowShikin ()
	{
		csGameManager _gameManager = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		
		string url = string.Empty;
		if (C.isDEBUGMODE) {
			url = _gameManager.StrMgr.KeyItems.getString ("shikin_dev");
		}
		else {
			url =  _gameManager.StrMgr.KeyItems.getString ("shikin");
		}
		// Uses the same header image as ShowTokusho.
		csWebviewPopup.ShowPageWithHeader(url,"Image/Help/web_commercialcode_hed");
	}
	
	public static void ShowPrivacy ()
	{
		csGameManager _gameManager = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		
		string url = string.Empty;
		if (C.isDEBUGMODE) {
			url = _gameManager.StrMgr.KeyItems.getString ("privacy_dev");
		}
		else {
			url =  _gameManager.StrMgr.KeyItems.getString ("privacy");
		}
		csWebviewPopup.ShowPageWithHeader(url,"Image/Help/web_personalinfor_hed");
	}
	
	/// <summary>
	/// お知らせ画面を表示する。
	/// </summary>
	public static void ShowDefaultNoticePage(){
		
		csGameManager _gameManager = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		
		string url = string.Empty;
		if (C.isDEBUGMODE) {
			url = _gameManager.StrMgr.KeyItems.getString ("default_notice_dev");
		}
		else {
			url =  _gameManager.StrMgr.KeyItems.getString ("default_notice");
		}
		csWebviewPopup.ShowPageWithHeader(url,"Image/Help/web_notice_hed");
	}	
	#endregion
}
