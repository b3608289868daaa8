/// <summary>
/// The items of the detective variants. Each is an int property that the key-items table names
/// ("item_property_" + item id), so a server count is written by name.
/// </summary>
public class ItemInfoDetect : ItemInfo
{
	public int HintCount { get; set; }
}
