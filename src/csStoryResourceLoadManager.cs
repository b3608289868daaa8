using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the images a list of sprites names into the story's data manager, one a frame: from the
/// documents folder where the download manager put them, else as the missing art's blank placeholder.
/// Reports the percent done on the way and the caller's key at the end.
/// </summary>
public class csStoryResourceLoadManager : MonoBehaviour
{
	public delegate void Finished(string key);
	public event Finished evFinished;

	public delegate void Progress(int percent);
	public event Progress evProgress;

	private csStoryDataManager _dataManager;

	public void Init(csStoryDataManager dataManager)
	{
		_dataManager = dataManager;
	}

	public void startLoadFromStory(List<SceneData.SpriteData> list, string key)
	{
		List<string> names = new List<string>();
		foreach (SceneData.SpriteData data in list)
		{
			foreach (string name in new string[] { data.Fullname, data.FullnameMouse, data.frontImgFilename, data.rearImgFilename })
			{
				if (!string.IsNullOrEmpty(name) && !names.Contains(name) && !_dataManager.isHaveTexData(name))
					names.Add(name);
			}
		}
		StartCoroutine(load(names, key));
	}

	private IEnumerator load(List<string> names, string key)
	{
		for (int i = 0; i < names.Count; i++)
		{
			yield return null;
			string path = csAssistFunc.ConvertAssetBundleImageToPath(names[i]) + csAssistFunc.ConvertAssetBundleImageToFilename(names[i]) + ".zmg";
			Texture tex = ResourcesLoadFromLocal.loadTextureFromZmgFile(ResourcesLoadFromLocal.pathForDocumentsFile(path), TextureFormat.RGBA32);
			if (tex == null)
			{
				_dataManager.listFailLoadList.Add(names[i]);
				tex = Resources.Load(names[i], typeof(Texture)) as Texture;
			}
			_dataManager.setTexDatas(names[i], tex);
			if (evProgress != null)
				evProgress((i + 1) * 100 / names.Count);
		}
		if (evFinished != null)
			evFinished(key);
	}
}
