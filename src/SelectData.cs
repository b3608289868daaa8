/// <summary>
/// One choice of a choice row (its local id is the row's action id): its text and the small id it
/// leads to.
/// </summary>
public class SelectData
{
	public string localId;
	public string masterId;
	public string link;
	public string text;
	public string type;
	// THIEF: whether this is the right answer.
	public bool isCorrect;
}
