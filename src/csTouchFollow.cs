using UnityEngine;

/// <summary>
/// Follows the finger over its rect (screen pixels, the whole screen unless set): while enabled,
/// each move of a held touch inside it brings this object under the finger and tells where; the
/// release tells where the finger left. NGUI sends the touch's press and drags.
/// </summary>
public class csTouchFollow : MonoBehaviour
{
	public delegate void TouchFollow(Vector2 position);
	public event TouchFollow evTouchFollowInRect;
	public event TouchFollow evTouchFollowTouchUp;

	public bool touchEnable;
	public Rect followRect = new Rect(0f, 0f, Screen.width, Screen.height);

	void OnDrag(Vector2 delta)
	{
		Vector2 position = UICamera.currentTouch.pos;
		if (!touchEnable || !followRect.Contains(position))
		{
			return;
		}
		transform.localPosition = new Vector3(position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, transform.localPosition.z);
		if (evTouchFollowInRect != null)
		{
			evTouchFollowInRect(position);
		}
	}

	void OnPress(bool isPressed)
	{
		if (!isPressed && evTouchFollowTouchUp != null)
		{
			evTouchFollowTouchUp(UICamera.currentTouch.pos);
		}
	}
}
