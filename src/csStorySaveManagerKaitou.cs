/// <summary>
/// The story save of THIEF and MONEY, which report the choices made when a scenario ends.
/// </summary>
public class csStorySaveManagerKaitou : csStorySaveManager
{
	// The master ids of the choices made, in order, comma-separated (the end-scene request's select_result).
	public string SelectInfo
	{
		get { return string.Join(",", _listSelectInfo.ConvertAll(x => x[1])); }
	}
}
