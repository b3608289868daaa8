using System;
using UnityEngine;

/// <summary>
/// Sharing the game on a network: a button for each opens the network's share page with the game's
/// message, and the share counts as done; closing is a cancel.
/// </summary>
public class csSharePopup : csPopupComponentBase
{
	public delegate void ShareActionComplete(SocialTypes socialType);
	public delegate void ShareActionCancel();

	private const string kPREFAB = "Prefabs/Common/SharePopup";

	[SerializeField] private UILabel _labelMessage;

	private ShareActionComplete _evComplete;
	private ShareActionCancel _evCancel;

	public static csSharePopup show(ShareActionComplete evComplete, ShareActionCancel evCancel)
	{
		csSharePopup popup = (csSharePopup)getComponentFromPrefab(kPREFAB, C.MAINROOT(), 100);
		popup._labelMessage.text = csGameManager.GetString("GH000009");
		popup._evComplete = evComplete;
		popup._evCancel = evCancel;
		return popup;
	}

	public void OnTwitter()
	{
		share(SocialTypes.Twitter);
	}

	public void OnFacebook()
	{
		share(SocialTypes.Facebook);
	}

	public void OnLine()
	{
		share(SocialTypes.Line);
	}

	public void OnClose()
	{
		OnBack();
		_evCancel();
	}

	// The share page is the key item share_url_<network> followed by the message.
	private void share(SocialTypes socialType)
	{
		Application.OpenURL(GM.StrMgr.KeyItems.getString("share_url_" + socialType) + Uri.EscapeDataString(csGameManager.GetString("GH000010")));
		OnBack();
		_evComplete(socialType);
	}
}
