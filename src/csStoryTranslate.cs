using System.Collections;
using UnityEngine;

/// <summary>
/// A piece of a page's animation: Play moves the object to its place over its time.
/// </summary>
public class csStoryTranslate : MonoBehaviour
{
	[SerializeField] private Vector3 _position;
	[SerializeField] private float _time = 0.5f;

	public void Play()
	{
		iTween.MoveTo(gameObject, new Hashtable { { "position", _position }, { "time", _time } });
	}
}
