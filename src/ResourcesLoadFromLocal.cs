using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the game's downloaded images from the phone's storage. Scene moves wait while a load is
/// still running.
/// </summary>
public class ResourcesLoadFromLocal : MonoBehaviour
{
	private static int _loadingCount;

	public delegate void FinishedLoad(string name, Texture tex);

	public static bool CheckLoading()
	{
		return _loadingCount > 0;
	}

	// A file in the phone's documents folder (persistentDataPath).
	public static string pathForDocumentsFile(string file)
	{
		return Application.persistentDataPath + "/" + file;
	}

	/// <summary>
	/// The texture of a downloaded image file; null when the file is not there. The image is not
	/// decoded headless: a file that is there gives a blank texture named after it.
	/// </summary>
	public static Texture loadTextureFromZmgFile(string fullPath, TextureFormat format)
	{
		if (!File.Exists(fullPath))
			return null;
		return new Texture2D(1, 1, format, false) { name = Path.GetFileNameWithoutExtension(fullPath) };
	}

	// An image under the documents folder by its path without the extension, e.g. "THUMB/loading01";
	// an image not downloaded yet reads as a blank placeholder named after it.
	public static Texture2D loadTexFromDocZmgFile(string path)
	{
		Texture2D tex = loadTextureFromZmgFile(pathForDocumentsFile(path + ".zmg"), TextureFormat.RGBA32) as Texture2D;
		return tex ?? new Texture2D(1, 1) { name = path };
	}

	/// <summary>
	/// Loads folder + filename on the next frame and calls back with the name it was asked by; this
	/// component goes away afterwards.
	/// </summary>
	public void LoadFromAssetbundleSingleImage(string folder, string filename, string name, FinishedLoad callback)
	{
		_loadingCount++;
		StartCoroutine(loadSingleImage(folder + filename + ".zmg", name, callback));
	}

	private IEnumerator loadSingleImage(string fullPath, string name, FinishedLoad callback)
	{
		yield return null;
		Texture tex = loadTextureFromZmgFile(fullPath, TextureFormat.RGBA32);
		_loadingCount--;
		callback(name, tex);
		Destroy(this);
	}
}
