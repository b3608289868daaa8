using UnityEngine;

/// <summary>
/// The inquiry page: the player writes to support in a web page.
/// </summary>
public class csWebInquiry : csWebviewPopup
{
	private const string kPREFAB = "Prefabs/Common/WebInquiry";

	public static csWebInquiry createInstanceFromPrefab()
	{
		csWebInquiry inquiry = csAssistFunc.LoadResObj(C.MAINROOT(), kPREFAB).GetComponent<csWebInquiry>();
		string url = C.GM().StrMgr.KeyItems.getString(C.isDEBUGMODE ? "inquiry_dev" : "inquiry");
		inquiry.showPage(url, "Image/Help/web_inquiry_hed");
		return inquiry;
	}
}
