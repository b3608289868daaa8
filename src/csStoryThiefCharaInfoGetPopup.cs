using System;
using UnityEngine;

/// <summary>
/// After a THIEF side story: how many character infos, testimonies and memories it gave. Closing
/// it tells the story to go on.
/// </summary>
public class csStoryThiefCharaInfoGetPopup : csPopupComponentBase
{
	private const string kPREFAB = "Prefabs/Story/ThiefCharaInfoGetPopup";

	[SerializeField] private UILabel _labelMessage;

	private Action _evClose;

	public static csStoryThiefCharaInfoGetPopup showPopup(int charaCnt, int testimonyCnt, int memoryCnt, Action evClose)
	{
		csStoryThiefCharaInfoGetPopup popup = (csStoryThiefCharaInfoGetPopup)getComponentFromPrefab(kPREFAB, C.MAINROOT(), 100);
		popup._labelMessage.text = csGameManager.GetString("GH000012").Replace("@d1", charaCnt.ToString())
			.Replace("@d2", testimonyCnt.ToString()).Replace("@d3", memoryCnt.ToString());
		popup._evClose = evClose;
		return popup;
	}

	public void OnClose()
	{
		OnBack();
		_evClose();
	}
}
