using System.Collections;
using UnityEngine;

/// <summary>
/// The debug update of the master data: the string manager reads its tables again. Set on another
/// scene's object, it tells evFinishedUpdate when done and goes.
/// </summary>
public class csTestDataUpdate : MonoBehaviour
{
	public delegate void FinishedUpdate();

	public FinishedUpdate evFinishedUpdate;

	public void InitSetOtherScene()
	{
		StartCoroutine(updateData());
	}

	private IEnumerator updateData()
	{
		csGameManager gm = C.GM();
		gm.resetString();
		gm.loadStrings();
		while (!gm.isLoadCheck())
			yield return null;
		// The caller sets evFinishedUpdate after InitSetOtherScene: it is read a frame later.
		yield return null;

		if (evFinishedUpdate != null)
			evFinishedUpdate();
		Destroy(this);
	}
}
