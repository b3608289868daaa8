/// <summary>
/// Today's login bonus as the server sent it with the user's status.
/// </summary>
public class LoginbonusInfo
{
	public string BonusId { get; set; }
	public float Daydiff { get; set; }
	public int DaysCount { get; set; }
	public string Content { get; set; }
	public string Thumbnail { get; set; }
	public bool IsComplete { get; set; }
	public int ItemsCount { get; set; }
	public int ItemsCountBefore { get; set; }
}
