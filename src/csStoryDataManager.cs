using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The textures a story has loaded, by image name, kept from the loading scene into the story; and,
/// for the debug log, the names that could not be loaded.
/// </summary>
public class csStoryDataManager
{
	private Dictionary<string, Texture> _texDatas = new Dictionary<string, Texture>();

	public List<string> listFailLoadList = new List<string>();

	public void setTexDatas(string name, Texture tex)
	{
		_texDatas[name] = tex;
	}

	public bool isHaveTexData(string name)
	{
		return _texDatas.ContainsKey(name);
	}

	// A loaded image by its name; null when it is not loaded.
	public Texture getTexData(string name)
	{
		Texture tex;
		return name != null && _texDatas.TryGetValue(name, out tex) ? tex : null;
	}

	// An animation's frames are the textures named after it with a suffix ("ch01_eye_1", "ch01_eye_2"…),
	// in name order; null when none is loaded.
	public List<Texture> getAnimDatas(string name)
	{
		List<Texture> frames = _texDatas.Where(kv => kv.Key.StartsWith(name + "_")).OrderBy(kv => kv.Key).Select(kv => kv.Value).ToList();
		return frames.Count > 0 ? frames : null;
	}

	public void clearData()
	{
		_texDatas.Clear();
		listFailLoadList.Clear();
	}
}
