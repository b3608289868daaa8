using System.Collections;
using UnityEngine;

/// <summary>
/// The doubt part's sounds: a door opening, and the answer it opens on, good or bad. Each plays
/// after its delay at the player's sound volume; nothing is heard headless, each is logged.
/// </summary>
public class csDoubtPartSound : MonoBehaviour
{
	public enum SoundTypeKind { DoorOpen, Good, Bad }

	public void Play(SoundTypeKind kind, float delay)
	{
		StartCoroutine(playProc(kind, delay));
	}

	private IEnumerator playProc(SoundTypeKind kind, float delay)
	{
		yield return new WaitForSeconds(delay);
		Debug.Log("SE doubt " + kind + " at volume " + C.GM().GameInfo.Se);
	}
}
