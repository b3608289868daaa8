using System.Collections.Generic;

/// <summary>
/// The player's items: the non-consumable items bought for scenarios, and the count of each
/// package item.
/// </summary>
public class ItemInfo
{
	private List<string> _nonConsumableItemIds = new List<string>();
	private Dictionary<string, int> _packageItems = new Dictionary<string, int>();

	public List<string> NonConsumableItemsForCheck { get { return _nonConsumableItemIds; } }
	public Dictionary<string, int> PackageItems { get { return _packageItems; } }

	public void clearNonConsumableItems()
	{
		_nonConsumableItemIds.Clear();
	}

	public void addNonConsumableItemId(string itemId)
	{
		_nonConsumableItemIds.Add(itemId);
	}

	public void clearPackageItems()
	{
		_packageItems.Clear();
	}

	public void setPackageItemCnt(string itemId, int cnt)
	{
		_packageItems[itemId] = cnt;
	}
}
