using System.Collections;
using UnityEngine;

/// <summary>
/// The game's calls into iTween: a value tween sent to a target's update method, and a move.
/// Each tween lives on the object it updates, so iTween.Stop(thatObject) ends it.
/// </summary>
public class iTweenManager
{
	public static void PlayWithHashTable(float from, float to, float time, float delay, string onupdate, string easetype, iTween.LoopType looptype, GameObject onupdatetarget, string oncomplete, GameObject oncompletetarget)
	{
		PlayWithHashTable(null, from, to, time, delay, onupdate, easetype, looptype, onupdatetarget, oncomplete, oncompletetarget);
	}

	public static void PlayWithHashTable(string name, float from, float to, float time, float delay, string onupdate, string easetype, iTween.LoopType looptype, GameObject onupdatetarget, string oncomplete, GameObject oncompletetarget)
	{
		Hashtable ht = new Hashtable();
		if (name != null)
			ht.Add("name", name);
		ht.Add("from", from);
		ht.Add("to", to);
		ht.Add("time", time);
		ht.Add("delay", delay);
		ht.Add("onupdate", onupdate);
		ht.Add("easetype", easetype);
		ht.Add("looptype", looptype);
		ht.Add("onupdatetarget", onupdatetarget);
		ht.Add("oncomplete", oncomplete);
		ht.Add("oncompletetarget", oncompletetarget);
		iTween.ValueTo(onupdatetarget, ht);
	}

	public static void MoveTo(Vector3 position, float time, GameObject target)
	{
		Hashtable ht = new Hashtable();
		ht.Add("position", position);
		ht.Add("time", time);
		iTween.MoveTo(target, ht);
	}

	public static void Pause()
	{
		iTween.Pause();
	}

	public static void Resume()
	{
		iTween.Resume();
	}
}
