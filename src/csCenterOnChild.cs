using UnityEngine;

/// <summary>
/// On a grid in a scroll view: springs the scroll view until one of the grid's children is in its
/// middle, and tells onFinished once it is there.
/// </summary>
public class csCenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();

	public float springStrength = 8f;
	public OnFinished onFinished;

	private Transform _scroll;
	private float _targetX;
	private bool _isMoving;

	public GameObject centeredObject { get; private set; }

	public void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
		_scroll = NGUITools.FindInParents<UIScrollView>(gameObject).transform;
		_targetX = -(transform.localPosition.x + target.localPosition.x);
		_isMoving = true;
	}

	// Each frame closes springStrength per second of the way; the last pixel snaps.
	void Update()
	{
		if (!_isMoving)
			return;
		Vector3 pos = _scroll.localPosition;
		pos.x = Mathf.Lerp(pos.x, _targetX, springStrength * Time.deltaTime);
		if (Mathf.Abs(pos.x - _targetX) < 1f)
		{
			pos.x = _targetX;
			_isMoving = false;
		}
		_scroll.localPosition = pos;
		if (!_isMoving && onFinished != null)
			onFinished();
	}
}
