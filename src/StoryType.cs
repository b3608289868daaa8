/// <summary>
/// The kind of story played; a scene's init type carries it (the main story is entered with 1, a
/// side story, which the server gives by its own request, with 2).
/// </summary>
public enum StoryType
{
	MAINSTORY = 1,
	SIDESTORY = 2,
}
