/// <summary>
/// A scene the player can go back to in a reinvestigation: its thumbnail and whether it was read.
/// </summary>
public class ReinvestigationData
{
	public string Thumbnail { get; set; }
	public bool IsRead { get; set; }
}
