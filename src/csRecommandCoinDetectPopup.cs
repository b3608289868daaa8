using UnityEngine;

/// <summary>
/// The detective variants' coin recommendation at a scene's end: the coin of the SceSubAttribute entry,
/// with how many of its sale item the player had before the scene and has now.
/// </summary>
public class csRecommandCoinDetectPopup : csRecommandCoinPopup
{
	[SerializeField]
	private UILabel _labelItemCount;

	public static csRecommandCoinDetectPopup createInstanceFromPrefab()
	{
		return csAssistFunc.LoadTargetProjectPrefab<csRecommandCoinDetectPopup>(C.MAINROOT(), "Common", "RecommandCoinDetectPopup");
	}

	/// <summary>
	/// Call before Start, which logs the open code. The codes end with the scenario and the caller's
	/// suffix: "01_01_01_01_01" and "" give "PP_OPEN_01_01_01_01_01" and "PP_PURC_01_01_01_01_01".
	/// With no recommendation (null) there is no coin, and the buy button buys nothing.
	/// </summary>
	public void setData(csRecommandCoinDetectInfo info, string sceMasterId, string trackingSuffix)
	{
		_trackingCodeOpen = kTRACKING_PP_OPEN + sceMasterId + trackingSuffix;
		_trackingCodeBuy = kTRACKING_PP_PURC + sceMasterId + trackingSuffix;
		if (info != null)
		{
			CoinId = info.CoinId;
			_labelItemCount.text = info.PrevItemCount + " > " + info.CurItemCount;
		}
	}
}
