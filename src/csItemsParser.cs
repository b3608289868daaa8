using System.Collections.Generic;

/// <summary>
/// The items master (XML/Items): what each sale gives, by sale id.
/// </summary>
public class csItemsParser
{
	private Dictionary<string, csItemInfo> _items = new Dictionary<string, csItemInfo>();

	public csItemsParser(List<Dictionary<string, string>> rows)
	{
		foreach (Dictionary<string, string> row in rows)
			_items[row["sale_id"]] = new csItemInfo(row);
	}

	// Null for an unknown sale.
	public csItemInfo getItemInfo(string saleId)
	{
		csItemInfo info;
		return _items.TryGetValue(saleId, out info) ? info : null;
	}
}
