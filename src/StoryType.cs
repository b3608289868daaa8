// How a story is entered (the Story scene's SceneInitType).
public enum StoryType
{
	MAINSTORY,
}
