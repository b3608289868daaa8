using System.Collections;
using UnityEngine;

/// <summary>
/// The notices shown over the story map when it first comes up; evFinishedNotice tells when they are
/// over. This build has no notices of its own (the notice page opens from the map's button), so they
/// are over on the next frame, once the map has listened.
/// </summary>
public class csNoticeController : MonoBehaviour
{
	public delegate void FinishedNotice();

	public event FinishedNotice evFinishedNotice;

	public void StartNotice()
	{
		StartCoroutine(showNotices());
	}

	private IEnumerator showNotices()
	{
		yield return null;
		if (evFinishedNotice != null)
			evFinishedNotice();
	}
}
