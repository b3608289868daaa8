using UnityEngine;

/// <summary>
/// Loads the game's downloaded images from the phone's storage. Scene moves wait while a load is
/// still running.
/// </summary>
public class ResourcesLoadFromLocal : MonoBehaviour
{
	private static int _loadingCount;

	public static bool CheckLoading()
	{
		return _loadingCount > 0;
	}

	// A downloaded image (its file under the data folder, kept in the game's own packed form). The
	// images are not part of this program: each reads as a blank placeholder named after it.
	public static Texture2D loadTexFromDocZmgFile(string path)
	{
		return new Texture2D(1, 1) { name = path };
	}
}
