/*
 * Opens a web view fitted to a UI panel. On listed platforms it copies an HTML file from streaming
 * assets to persistent storage and loads it. Messages from the page are logged, shown in the
 * status text and play its animation.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class SampleWebView : MonoBehaviour{
	public string Url;
	public string SameDomainUrl;
	public GUIText status;
	private WebViewObject webViewObject;

	// Use this for initialization
	IEnumerator Start () {
		RectTransform canvasRt = GameObject.Find("Canvas").GetComponent<RectTransform>();
		RectTransform rt = GameObject.Find("Panel_WebRect").GetComponent<RectTransform>();
		
		// Each margin is half the gap between canvas and panel, scaled from canvas units to screen
		// pixels; canvas width 800, panel 600 and screen 1600 give (200*1600)/(800*2) = 200 px on
		// each side.
		float xMargin = (canvasRt.rect.width - rt.rect.width) * Screen.width /(canvasRt.rect.width * 2);
		float yMargin = (canvasRt.rect.height - rt.rect.height) * Screen.height / (canvasRt.rect.height* 2);
		
		GameObject go = new GameObject("WebViewObject");
		webViewObject = go.AddComponent<WebViewObject>();
		webViewObject.Init(
			cb: (msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
				status.text = msg;
				status.GetComponent<Animation>().Play();
			});
		webViewObject.SetMargins((int)xMargin, (int)yMargin, (int)xMargin, (int)yMargin);
		webViewObject.SetVisibility(true);
		yield return null;

		switch (Application.platform) {
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
			break;
		default:
			yield break;
		}

		string src = System.IO.Path.Combine(Application.streamingAssetsPath, Url);
		string dst = System.IO.Path.Combine(Application.persistentDataPath, Url);
		string result = string.Empty;
		// On Android the streaming assets path is a URL inside the package, so it is read through
		// WWW instead of File.
		if (src.Contains("://")) {  // for Android
			var www = new WWW(src);
			yield return www;
			result = www.text;
		} else {
			result = System.IO.File.ReadAllText(src);
		}
		System.IO.File.WriteAllText(dst, result);
		// Spaces are escaped so the file URL stays valid.
		webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
		
		if (Application.platform != RuntimePlatform.Android)
	    {
		    webViewObject.EvaluateJS(
			    @"window.addEventListener('load', function() {" +
			    @"	window.Unity = {" +
			    @"		call:function(msg) {" +
			    @"			var iframe = document.createElement('IFRAME');" +
			    @"			iframe.setAttribute('src', 'unity:' + msg);" +
			    @"			document.documentElement.appendChild(iframe);" +
			    @"			iframe.parentNode.removeChild(iframe);" +
			    @"			iframe = null;" +
			    @"		}" +
			    @"	}" +
			    @"}, false);");

	    }
	}

	public void OnCloseBtn() {
		webViewObject.SetVisibility(false);
		
		UnityEngine.Object.DestroyObject (webViewObject);
	}

}
