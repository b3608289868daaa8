/// <summary>
/// The current story of the thief variant.
/// </summary>
public class StoryInfoThief : StoryInfo
{
}
