/// <summary>
/// The SUMATORI variant's rules: a file or an ending bought with coins, which the server records.
/// </summary>
public class GameHandlerSumatori : GameHandler
{
	public static void buyFile(string coinId, string sceStageId, Proc bought, Proc cancel)
	{
		buyStoryItem(csNetManager.Url_Type.STBuyFile, "GH000002", coinId, "sce_stage_id", sceStageId, bought, cancel);
	}

	public static void buyEnding(string endCoinId, string sceMasterId, Proc bought, Proc cancel)
	{
		buyStoryItem(csNetManager.Url_Type.STBuyEnding, "GH000003", endCoinId, "sce_master_id", sceMasterId, bought, cancel);
	}
}
