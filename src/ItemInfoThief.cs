using System.Collections.Generic;

/// <summary>
/// The items of the thief variant: a count for each item id.
/// </summary>
public class ItemInfoThief : ItemInfo
{
	private Dictionary<string, int> _items = new Dictionary<string, int>();

	public void clearItems()
	{
		_items.Clear();
	}

	public void setItemCnt(string itemId, int cnt)
	{
		_items[itemId] = cnt;
	}
}
