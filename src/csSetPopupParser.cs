using System.Collections.Generic;

/// <summary>
/// The MONEY coin popups (XML/SetPopup): each popup's title and picture, the scenario whose end shows
/// it, and its buttons (csSetPopupCoinsParser).
/// </summary>
public class csSetPopupParser
{
	public class csSetPopupInfo
	{
		public string PopupId { get; private set; }
		public string SceMasterId { get; private set; }
		public string Title { get; private set; }
		public string ImgPath { get; private set; }
		public List<csSetPopupCoinsParser.SetPopupCoinInfo> BtnList { get; private set; }

		public csSetPopupInfo(Dictionary<string, string> row, csSetPopupCoinsParser coins)
		{
			PopupId = row["popup_id"];
			SceMasterId = row["sce_master_id"];
			Title = row["title"];
			ImgPath = row["img_path"];
			BtnList = coins.getCoinList(PopupId);
		}
	}

	private List<csSetPopupInfo> _popups = new List<csSetPopupInfo>();

	public csSetPopupParser(List<Dictionary<string, string>> rows, csSetPopupCoinsParser coins)
	{
		foreach (Dictionary<string, string> row in rows)
			_popups.Add(new csSetPopupInfo(row, coins));
	}

	// Null when there is no such popup.
	public csSetPopupInfo getSetPopupInfo(string popupId)
	{
		return _popups.Find(x => x.PopupId == popupId);
	}

	// The popup shown at the end of the scenario; null when it shows none.
	public csSetPopupInfo getSetPopupInfoWithSceneId(string sceMasterId)
	{
		return _popups.Find(x => x.SceMasterId == sceMasterId);
	}
}
