/*
 * Watches the parent scroll view and fires a notification when overflowing, clipped content is
 * moved past its limit. The notification goes both to the evAddEvent subscribers and, by
 * SendMessage, to a configured target. A flag latches it so that it fires once for each overshoot
 * and re-arms when the content is back within bounds.
 */
using UnityEngine;

public class csListItemAddEvent : UIWidgetContainer {

	public delegate void AddEvent();
	public event AddEvent	evAddEvent;

	public GameObject		_target = null;
	public string			_messageName = null;

	private UIPanel			_panel;
	private UIScrollView	_scroll;
	private bool			_isSendedEventMessage = false;

	void Awake()
	{
		// If no scroll view is found, Awake returns early and _panel stays unset.
		_scroll = NGUITools.FindInParents<UIScrollView> (gameObject);
		if (null == _scroll) {
			Debug.LogError("ERROR !! NOT FOUND SCROLL");
			return;
		}
		_panel = _scroll.GetComponent<UIPanel> ();
	}

	void Update()
	{
		bool isBound = false;
		if (true == _scroll.canMoveHorizontally) {
			Bounds bound = _scroll.bounds;
			Vector3 size = bound.size;
			// baseClipRegion z and w are the clip width and height, so checks happen only when
			// content exceeds the visible area.
			if (size.x > _panel.baseClipRegion.z) {
				isBound = true;
			}
		}
		if (true == _scroll.canMoveVertically) {
			if (_scroll.bounds.size.y > _panel.baseClipRegion.w) {
				isBound = true;
			}
		}

		if (true == isBound && UIDrawCall.Clipping.None != _panel.clipping) {
			check (_scroll.canMoveHorizontally, _scroll.canMoveVertically);
		}
	}

	private void check(bool horizontal, bool vertical)
	{
		Bounds bounds = _scroll.bounds;
		Vector3 constraintOffset = _panel.CalculateConstrainOffset(bounds.min, bounds.max);
		
		bool isDrag = false;
		// A positive x or a negative y means the panel would have to push the content back.
		if (horizontal && constraintOffset.x > 0f) {
			isDrag = true;
		}
		
		if (vertical && constraintOffset.y < 0f) {
			isDrag = true;
		}
		
		if (isDrag == true) {
			if (false == _isSendedEventMessage) {
				if (null != evAddEvent) {
					evAddEvent();
				}
				if (null != _target && null != _messageName) {
					_target.SendMessage(_messageName);
				}
			}
			// This stays true for every frame of the overshoot and resets only once the offset
			// clears.
			_isSendedEventMessage = true;
		}
		else {
			_isSendedEventMessage = false;
		}
	}
}
