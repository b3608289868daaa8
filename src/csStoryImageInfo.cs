/// <summary>
/// An image a story needs from the server: where to get it, the documents folder it goes to, its
/// file name and version.
/// </summary>
public class csStoryImageInfo
{
	public string Url { get; private set; }
	public string Path { get; private set; }
	public string FilenameWithEx { get; private set; }
	public int Version { get; private set; }

	// path ends with "/" and ex starts with ".", e.g. ("…/bg02.zmg", "STORY/", "bg02", 1, ".zmg").
	public csStoryImageInfo(string url, string path, string name, int version, string ex)
	{
		Url = url;
		Path = path;
		FilenameWithEx = name + ex;
		Version = version;
	}
}
