/// <summary>
/// The current story of the detective variants (DETECT, DETECT2, SUMATORI).
/// </summary>
public class StoryInfoDetect : StoryInfo
{
}
