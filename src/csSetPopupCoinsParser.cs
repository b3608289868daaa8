using System.Collections.Generic;

/// <summary>
/// The buttons of the MONEY coin popups (XML/SetPopupCoins): for each popup, in order, the coin a
/// button buys, its text and the kind of button it is.
/// </summary>
public class csSetPopupCoinsParser
{
	public class SetPopupCoinInfo
	{
		public string CoinId { get; private set; }
		public string BtnName { get; private set; }
		public string Type { get; private set; }

		public SetPopupCoinInfo(Dictionary<string, string> row)
		{
			CoinId = row["coin_id"];
			BtnName = row["btn_name"];
			Type = row["type"];
		}
	}

	private List<Dictionary<string, string>> _rows;

	public csSetPopupCoinsParser(List<Dictionary<string, string>> rows)
	{
		_rows = rows;
	}

	public List<SetPopupCoinInfo> getCoinList(string popupId)
	{
		return _rows.FindAll(row => row["popup_id"] == popupId).ConvertAll(row => new SetPopupCoinInfo(row));
	}
}
