using System.Collections.Generic;

/// <summary>
/// A coin recommendation of the detective variants (SceSubAttribute master): the coin offered, the
/// sale item it comes with, and how many of that item the player had before and after the scene.
/// </summary>
public class csRecommandCoinDetectInfo
{
	public string CoinId { get; private set; }
	public string GetSaleId { get; private set; }
	public int PrevItemCount { get; private set; }
	public int CurItemCount { get; private set; }

	public csRecommandCoinDetectInfo(Dictionary<string, string> row)
	{
		CoinId = row["coin_id"];
		GetSaleId = row["sale_id"];
	}

	public void setItemCountStatus(int prevCount, int curCount)
	{
		PrevItemCount = prevCount;
		CurItemCount = curCount;
	}
}
