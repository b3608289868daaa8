// Stand-in for the web-view plugin's WebViewObject: no page is shown; each call is logged.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    private bool _visible;

    /// <summary>
    /// The callbacks and the flag are ignored, so no page message or error is ever delivered.
    /// </summary>
    public void Init(Action<string> cb = null, Action<string> err = null, bool flag = false) { Debug.Log("WebView Init"); }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        Debug.Log("WebView margins " + left + "," + top + "," + right + "," + bottom);
    }

    public void SetVisibility(bool v)
    {
        _visible = v;
        Debug.Log("WebView visible " + v);
    }

    public bool GetVisibility() { return _visible; }

    public void LoadURL(string url) { Debug.Log("WebView LoadURL " + url); }

    public void EvaluateJS(string js) { Debug.Log("WebView EvaluateJS " + js); }

    public void removeWebview() { Debug.Log("WebView removed"); }
}
