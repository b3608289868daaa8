/*
 * Deactivates grid items that lie beyond the scroll panel's visible area plus a one-cell margin,
 * and rechecks whenever the panel's clip moves. Awake finds the grid, the parent panel and the
 * scroll view, then hooks onClipMove. Each check converts the panel corners into grid space and
 * toggles each child's csListItemVisibleCheck. Items currently pressed keep their state.
 */
using UnityEngine;

public class csListItemVisibleCheckRoot : MonoBehaviour
{
	UIGrid _grid;
	UIScrollView _scroll;
	UIPanel _panel;
	Transform _trans;
	bool _horizontal = false;

	void Awake()
	{
		_grid = gameObject.GetComponent<UIGrid> ();
		if (null == _grid) {
			Debug.LogError ("PLEASE ADD GRID !!!!");
			return;
		}
		_panel = NGUITools.FindInParents<UIPanel> (gameObject);
		_scroll = NGUITools.FindInParents<UIScrollView> (gameObject);
		_trans = _grid.transform;
		
		// Any other movement leaves _horizontal false, so the vertical axis is checked.
		if (UIScrollView.Movement.Horizontal == _scroll.movement ) {
			_horizontal = true;
		}
		else if (UIScrollView.Movement.Vertical == _scroll.movement) {
			_horizontal = false;
		}
		
		// Assignment replaces any handler already set on onClipMove.
		_panel.onClipMove = OnMove;
	}

	void OnMove(UIPanel panel)
	{	
		checkVisible ();
	}

	void checkVisible()
	{
		// A margin of one cell on each side keeps neighbouring items active before they scroll
		// into view.
		float cell = _horizontal ? _grid.cellWidth : _grid.cellHeight;
		
		BetterList<Transform> childList = _grid.GetChildList ();
		
		Vector3[] worldCorners = _panel.worldCorners;
		for (int i = 0; i < 4; ++i)
		{
			Vector3 v = worldCorners[i];
			// Converts the corners in place into the grid's local space; index 0 and index 2 are
			// used as opposite corners.
			v = _trans.InverseTransformPoint(v);
			worldCorners[i] = v;
		}
		
		Vector3 center = Vector3.Lerp (worldCorners [0], worldCorners [2], 0.5f);
		
		if (true == _horizontal) {
			// For example, with corner x values of -200 and 200 and a cell of 100, items stay
			// active only while their adjusted position lies strictly between -300 and 300.
			float left = worldCorners[0].x - cell;
			float right = worldCorners[2].x + cell;
			
			for (int i = 0; i < childList.size; ++i) {
				
				Transform t = childList[i];
				
				float local = t.localPosition.x - center.x;
				// Applies the clip offset and the grid's own local position so that item positions
				// are measured in the same frame as the bounds.
				local += _panel.clipOffset.x - _trans.localPosition.x;
				
				// Skipping pressed items prevents an item from being disabled while it is being
				// dragged.
				if (false == UICamera.IsPressed (t.gameObject)) {
					csListItemVisibleCheck itemVisible = t.gameObject.GetComponent<csListItemVisibleCheck> ();
					itemVisible.setActive ( left < local && local < right );
				}
			}
		}
		else {
			float bottom = worldCorners[0].y - cell;
			float top = worldCorners[2].y + cell;
			
			for (int i = 0; i < childList.size; ++i) {
				
				Transform t = childList[i];
				
				float local = t.localPosition.y - center.y;
				local += _panel.clipOffset.y - _trans.localPosition.y;
				
				if (false == UICamera.IsPressed (t.gameObject)) {
					csListItemVisibleCheck itemVisible = t.gameObject.GetComponent<csListItemVisibleCheck> ();
					itemVisible.setActive ( bottom < local && local < top );
				}
			}
		}
	}
}
