using System.Collections.Generic;

/// <summary>
/// The player's status from the server: HP and its recovery times, coins, points and level.
/// </summary>
public class StatusInfo
{
	public int HP { get; set; }
	public string NextHPRecoveryDateTime { get; set; }
	public string FullHPRecoveryDateTime { get; set; }
	public int FavoCharNo { get; set; }

	public int ChargeCoin { get; set; }
	public int FreeCoin { get; set; }
	public string FreeCoinExpireDate { get; set; }
	// The coins the player holds: charged and free ones together in the variants that keep them
	// apart, else the one total the others keep.
	private int _coin;
	public int Coin
	{
		get { return C.kPROJECT == C.PROJECT.THIEF || C.kPROJECT == C.PROJECT.DETECT2 || C.kPROJECT == C.PROJECT.SUMATORI ? ChargeCoin + FreeCoin : _coin; }
		set { _coin = value; }
	}
	// How many coins the player may still buy (a purchase limit the server keeps).
	public int canBillingCoin { get; set; }

	// Whether the player has ever bought coins, and today: the coin recommended to them depends on it.
	public bool isHavepurchaseHistory { get; set; }
	public bool isHavePurchaseHistoryToday { get; set; }

	public int KitaPoint { get; set; }
	public int Level { get; set; }

	#region Story map
	// When each file was last played, by its stage id, as the file list gives it.
	private Dictionary<string, string> _lastPlayDates = new Dictionary<string, string>();

	public void ClearLastPlayDates()
	{
		_lastPlayDates.Clear();
	}

	public void AddLastPlayDate(string stageId, string lastPlayDate)
	{
		_lastPlayDates[stageId] = lastPlayDate;
	}
	#endregion

	#region Thief
	// Coins a THIEF story took, taken off here as the server did: free coins first, then charged ones.
	public void subCoinForThief(int coin)
	{
		int free = System.Math.Min(coin, FreeCoin);
		FreeCoin -= free;
		ChargeCoin -= coin - free;
	}
	#endregion
}
