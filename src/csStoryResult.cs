using UnityEngine;

/// <summary>
/// The story result screen (it comes with its own issue); StoryResultType says which result it shows.
/// </summary>
public class csStoryResult : MonoBehaviour
{
	public enum StoryResultType
	{
		None,
		DetectPerfect,
		DetectFail,
		DetectLiars,
		DetectReinvestigation,
		MoneyPage,
		ThiefSeason,
	}
}
