using System.Collections.Generic;

/// <summary>
/// An item of the Items master: what a sale (its sale id) gives the player.
/// </summary>
public class csItemInfo
{
	public string SaleId { get; private set; }
	public string ItemId { get; private set; }

	public csItemInfo(Dictionary<string, string> row)
	{
		SaleId = row["sale_id"];
		ItemId = row["item_id"];
	}
}
