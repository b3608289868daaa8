using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story's sound: the rows' music and sound effects, played by name at the player's volumes,
/// and the phone's vibration. A sound effect named with "_nocut" is not cut by the next row's.
/// Nothing is heard headless; each sound is logged.
/// </summary>
public class csStoryBgmManager : MonoBehaviour
{
	private const string kSE_NOCUT = "_nocut";

	private string _bgm = string.Empty;
	private List<string> _listSE = new List<string>();

	// An empty name keeps the music that plays; the music that plays already goes on.
	public void playBGM(string name)
	{
		if (string.IsNullOrEmpty(name) || name.Equals(_bgm))
		{
			return;
		}
		_bgm = name;
		Debug.Log("BGM " + name + " at volume " + C.GM().GameInfo.Bgm);
	}

	public void playSE(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return;
		}
		_listSE.Add(name);
		Debug.Log("SE " + name + " at volume " + C.GM().GameInfo.Se);
	}

	public void stopSEWithoutNocut()
	{
		foreach (string name in _listSE.FindAll(x => !x.EndsWith(kSE_NOCUT)))
		{
			_listSE.Remove(name);
			Debug.Log("SE stop " + name);
		}
	}

	public void playVib()
	{
		Handheld.Vibrate();
	}
}
