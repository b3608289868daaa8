using System.Collections.Generic;

/// <summary>
/// The story loading screen's pictures (XML/StoryLoadingImg): each image's name under THUMB/ in the
/// documents folder, and whether it is shown.
/// </summary>
public class csStoryLoadingImgParser
{
	private List<string> _visible = new List<string>();

	public csStoryLoadingImgParser(List<Dictionary<string, string>> rows)
	{
		foreach (Dictionary<string, string> row in rows)
		{
			if (row["visible"] == "1")
				_visible.Add(row["image"]);
		}
	}

	public List<string> getVisibleLoadingImageList()
	{
		return _visible;
	}
}
