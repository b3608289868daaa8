/*
 * While enabled, makes its GameObject NGUI's fall-through receiver, so it gets touches no widget
 * handles. On a short, mostly vertical downward swipe it sends OnHistory to its own GameObject.
 */
using UnityEngine;

public class csNGUIFallThroughCatcher : MonoBehaviour {
	private float	playTime;
	private bool	isPress;

	private Vector2	startPos;
	private Vector2	endPos;
	private float	endTime;
	

	private void OnEnable() {
		UICamera.fallThrough = this.gameObject;
	}

	private void OnDisable() {
		// Clears the global slot even if another object has set it since.
		UICamera.fallThrough = null;
	}

	private void OnHover(bool isOver) {
	}

	private void Update() {
		if(isPress) {
			playTime += Time.deltaTime;
		}
	}
	private void OnPress(bool pressed) {
		if(pressed) {
			isPress = true;
			startPos = UICamera.currentTouch.pos;	
			playTime = 0f;
		}
		if(!pressed && isPress) {

			isPress = false;
			endPos  = UICamera.currentTouch.pos;	
			endTime = playTime;
			// Horizontal drift must stay under 20 px, the end must be over 50 px lower in screen
			// y, and the press must last under 1 s; (100,400) to (110,300) in 0.4 s qualifies.
			Vector2 range = new Vector2 (20f, 50f);

			//なるべく縦スクロールだけに受け付けるようにしたい
			if (startPos.x < endPos.x + range.x && startPos.x > endPos.x - range.x &&
			    startPos.y > endPos.y + range.y && endTime < 1f) {
				base.gameObject.SendMessage("OnHistory");
			} 
		} 
		if (!pressed && UICamera.currentTouch.current) {
		}

	}
	private void OnClick() {
	}
	private void OnDoubleClick() {
	}
	private void OnSelect(bool selected) {
	}
	private void OnDrag(Vector2 delta) {
		if (UICamera.currentTouch.current) {
		}
	}
	private void OnDrop(GameObject go) {
	}
	private void OnInput(string text) {
	}
	private void OnSubmit() {
	}
	private void OnScroll(float delta) {
	}
}
