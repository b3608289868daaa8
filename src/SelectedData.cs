/// <summary>
/// A choice the player made before, as the server keeps it: the choice row's local id and the small
/// id it led to.
/// </summary>
public class SelectedData
{
	public string localId;
	public string link;
}
