using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story's camera work: it moves the camera over the story's contents (to a talking
/// character's face, and back) and tells the story when a move ends.
/// </summary>
public class csStoryCameraWork : MonoBehaviour
{
	public enum CameraWorkType { none, move, shake }

	public delegate void CameraWorkEnd();
	public event CameraWorkEnd evCameraWorkEnd;

	[SerializeField] private Camera _contentCamera;

	private CameraInfo _camInfo = new CameraInfo(CameraWorkType.none, CameraInfo.CamLoopType.NORMAL);
	private bool _isAnimating;

	// The characters on the story screen, whom the camera goes to.
	public List<csTalkChar> TalkChars { get; set; }

	public CameraInfo CamInfo
	{
		get { return _camInfo; }
	}

	public bool IsAnimating
	{
		get { return _isAnimating; }
	}

	public Vector3 ContentCameraPos
	{
		get { return _contentCamera.transform.position; }
	}

	public void MoveToPosition(Vector3 position, float duration, float delay, iTween.EaseType easeType)
	{
		iTween.Stop(_contentCamera.gameObject);
		_camInfo = new CameraInfo(CameraWorkType.move, CameraInfo.CamLoopType.NORMAL);
		_isAnimating = true;

		Hashtable ht = new Hashtable();
		ht.Add("position", position);
		ht.Add("time", duration);
		ht.Add("delay", delay);
		ht.Add("easetype", easeType);
		ht.Add("oncomplete", "evMoveEnd");
		ht.Add("oncompletetarget", gameObject);
		iTween.MoveTo(_contentCamera.gameObject, ht);
	}

	private void evMoveEnd()
	{
		_isAnimating = false;
		if (evCameraWorkEnd != null)
		{
			evCameraWorkEnd();
		}
	}
}
