using System.Collections.Generic;

/// <summary>
/// An item of the Items master: what a sale (its sale id) gives the player.
/// </summary>
public class csItemInfo
{
	public string ItemId { get; private set; }

	public csItemInfo(Dictionary<string, string> row)
	{
		ItemId = row["item_id"];
	}
}
