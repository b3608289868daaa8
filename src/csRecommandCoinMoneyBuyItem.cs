using UnityEngine;

/// <summary>
/// A buy button of the MONEY coin popup: the coin it buys and its text; a tap tells evTouchItem the coin.
/// </summary>
public class csRecommandCoinMoneyBuyItem : MonoBehaviour
{
	public delegate void TouchItem(string coinId);
	public event TouchItem evTouchItem;

	[SerializeField]
	private UILabel _labelBtnName;

	private string _coinId;

	// One view a button type of the set-popup data, e.g. "normal": Prefabs/Common/RecommandCoinMoneyBuyItem_normal.
	public static csRecommandCoinMoneyBuyItem createFromPrefab(string type)
	{
		return csAssistFunc.LoadProjectPrefab<csRecommandCoinMoneyBuyItem>("Common", "RecommandCoinMoneyBuyItem_" + type);
	}

	public void setCoinInfo(string coinId, string btnName)
	{
		_coinId = coinId;
		_labelBtnName.text = btnName;
	}

	public void OnTouch()
	{
		if (evTouchItem != null)
			evTouchItem(_coinId);
	}
}
