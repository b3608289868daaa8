using System.Collections.Generic;
using System.IO;

/// <summary>
/// Where the player left a story: the scenario, the row reached and the choices made, kept in one
/// file in the documents folder so that a story can go on after the app was closed. One save at a
/// time: saving another scenario replaces it.
/// </summary>
public class csStorySaveManager
{
	private const string kFILE = "story.sav";

	// Each choice made: its row's local id, the choice's master id and the small id it led to.
	protected List<string[]> _listSelectInfo = new List<string[]>();

	public string SceneMasterId { get; set; }
	public string Idx { get; private set; }

	public static csStorySaveManager createSaveManager()
	{
		if (C.kPROJECT == C.PROJECT.DETECT || C.kPROJECT == C.PROJECT.DETECT2 || C.kPROJECT == C.PROJECT.SUMATORI)
			return new csStorySaveManagerDetect();
		if (C.kPROJECT == C.PROJECT.THIEF || C.kPROJECT == C.PROJECT.MONEY)
			return new csStorySaveManagerKaitou();
		return new csStorySaveManager();
	}

	private static string FilePath
	{
		get { return ResourcesLoadFromLocal.pathForDocumentsFile(kFILE); }
	}

	// Lines: the scenario id, the row idx, then one a choice (local id, master id, link; tab-separated).
	public void save()
	{
		List<string> lines = new List<string> { SceneMasterId, Idx };
		foreach (string[] info in _listSelectInfo)
			lines.Add(string.Join("\t", info));
		File.WriteAllLines(FilePath, lines);
	}

	/// <summary>
	/// Reads the save when it is of this SceneMasterId, or of a scenario of it (a stage's id begins its
	/// scenarios' ids); false when there is none.
	/// </summary>
	public bool load()
	{
		if (!File.Exists(FilePath))
			return false;
		string[] lines = File.ReadAllLines(FilePath);
		if (lines.Length < 2 || string.IsNullOrEmpty(SceneMasterId) || !lines[0].StartsWith(SceneMasterId))
			return false;
		Idx = lines[1];
		_listSelectInfo.Clear();
		for (int i = 2; i < lines.Length; i++)
			_listSelectInfo.Add(lines[i].Split('\t'));
		return true;
	}

	// Forgets the row and the choices, and deletes the save.
	public void reset()
	{
		Idx = null;
		_listSelectInfo.Clear();
		delete();
	}

	public static void delete()
	{
		if (File.Exists(FilePath))
			File.Delete(FilePath);
	}

	public void setCurrentIdx(string idx)
	{
		Idx = idx;
	}

	// A choice row chosen again keeps only its last choice.
	public void addSelectInfo(string localId, string masterId, string link)
	{
		_listSelectInfo.RemoveAll(x => x[0] == localId);
		_listSelectInfo.Add(new string[] { localId, masterId, link });
	}

	// The choices made, in order, comma-separated: their master ids (THIEF's and MONEY's end-scene
	// select_result, the bookmark's choices) and the small ids they led to (the bookmark's links).
	public string SelectInfo
	{
		get { return string.Join(",", _listSelectInfo.ConvertAll(x => x[1])); }
	}

	public string SelectLink
	{
		get { return string.Join(",", _listSelectInfo.ConvertAll(x => x[2])); }
	}

	public string getOldSelectedLink(string localId)
	{
		string[] info = _listSelectInfo.Find(x => x[0] == localId);
		return info == null ? null : info[2];
	}
}
