/// <summary>
/// The kind of story played; a scene's init type carries it (the main story is entered with 1).
/// </summary>
public enum StoryType
{
	MAINSTORY = 1,
}
