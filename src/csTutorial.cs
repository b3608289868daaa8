using UnityEngine;

/// <summary>
/// A tutorial shown over the screen. While one is loading, touches are blocked.
/// </summary>
public class csTutorial : MonoBehaviour
{
	public static bool IsLoadingTutorial { get; private set; }
}
