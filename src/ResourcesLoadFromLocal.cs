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
}
