using System.Collections.Generic;

/// <summary>
/// The category popup's table: by scenario id, each entry's banner textures and link.
/// </summary>
public class csCategoryPopupParser
{
	private Dictionary<string, Dictionary<string, string>> _dic = new Dictionary<string, Dictionary<string, string>>();

	public Dictionary<string, Dictionary<string, string>> Dic
	{
		get { return _dic; }
	}

	public csCategoryPopupParser(List<Dictionary<string, string>> rows)
	{
		foreach (Dictionary<string, string> row in rows)
			_dic[row["sce_id"]] = row;
	}
}
