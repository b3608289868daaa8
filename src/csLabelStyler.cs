/*
 * On Start, applies a preset font size, character spacing and color to the UILabel on this
 * GameObject, or to the label of its UIInput when there is no UILabel. Awake caches both
 * components, and Start reads the two serialized enum choices and passes them through the three
 * lookup switches below. Choosing None for either enum leaves that property as authored.
 */
using UnityEngine;

public class csLabelStyler : MonoBehaviour {

	public enum StyleType
	{
		None,
		SeasonTitle,
		PopupTitle,
		PopupMessage,
		Button,
		Heading5,
		Heading6,
		Heading7,
		Heading8,
	}

	public enum ColorType
	{
		None,
		BG_WHITE,
		BG_GREEN,
		BG_BLACK,
		BUTTON_NORMAL,
		BUTTON_HIGHLIGHTED,
		BUTTON_OFF,
	}

	/// <summary>
	/// Filled in Awake; when both components exist, Start styles only the label.
	/// </summary>
	UILabel _label;
	UIInput _input;
	[SerializeField] private StyleType _style = StyleType.None;
	[SerializeField] private ColorType _color = ColorType.None;

	void Awake()
	{
		// Fetches a component only if the reference is still unset, so Start can rely on both
		// lookups having run.
		if (null == _label) {
			_label = gameObject.GetComponent<UILabel> ();
		}
		if (null == _input) {
			_input = gameObject.GetComponent<UIInput> ();
		}
	}

	void Start () {

		// The input branch runs only when no UILabel was found.
		if (null != _label) {
			if (ColorType.None != _color) {
				_label.color = getFontColor (_color);
			}
			if (StyleType.None != _style) {
				_label.fontSize = getFontSize (_style);
				Vector2 space = getSpace (_style);
				// Spacing values are floats rounded up; the table holds whole numbers, so -3f
				// gives -3.
				_label.spacingX = Mathf.CeilToInt(space.x);
				_label.spacingY = Mathf.CeilToInt(space.y);
			}
		}
		else if ( null != _input) {
			if (ColorType.None != _color) {
				// The color is set both as the input's active text color and directly on its
				// label.
				_input.activeTextColor = getFontColor (_color);
				_input.label.color = getFontColor (_color);
			}
			if (StyleType.None != _style) {
				_input.label.fontSize = getFontSize (_style);
				Vector2 space = getSpace (_style);
				_input.label.spacingX = Mathf.CeilToInt(space.x);
				_input.label.spacingY = Mathf.CeilToInt(space.y);
			}
		}
	}

	#region utility
	/// <summary>
	/// For example, Button gives 32; None or any unlisted value gives 0, though Start never passes
	/// None.
	/// </summary>
	int getFontSize(StyleType type)
	{
		int ret = 0;

		switch (type) {
		case StyleType.SeasonTitle:
			ret = 40;
			break;
		case StyleType.PopupTitle:
			ret = 35;
			break;
		case StyleType.PopupMessage:
			ret = 30;
			break;
		case StyleType.Button:
			ret = 32;
			break;
		case StyleType.Heading5:
			ret = 28;
			break;
		case StyleType.Heading6:
			ret = 25;
			break;
		case StyleType.Heading7:
			ret = 22;
			break;
		case StyleType.Heading8:
			ret = 20;
			break;
		}

		return ret;
	}

	/// <summary>
	/// x is letter spacing and y is line spacing; every listed style has zero line spacing and zero
	/// or negative letter spacing, which tightens the text.
	/// </summary>
	Vector2 getSpace(StyleType type)
	{
		Vector2 ret = Vector2.zero;

		switch (type) {
		case StyleType.SeasonTitle:
			ret = new Vector2 (-3f, 0f);
			break;
		case StyleType.PopupTitle:
			ret = new Vector2 (-3f, 0f);
			break;
		case StyleType.PopupMessage:
			ret = new Vector2 (-1f, 0f);
			break;
		case StyleType.Button:
			ret = new Vector2 (-2f, 0f);
			break;
		case StyleType.Heading5:
			ret = new Vector2 (-2f, 0f);
			break;
		case StyleType.Heading6:
			ret = new Vector2 (-1f, 0f);
			break;
		case StyleType.Heading7:
			ret = new Vector2 (0f, 0f);
			break;
		case StyleType.Heading8:
			ret = new Vector2 (-1f, 0f);
			break;
		}

		return ret;
	}

	/// <summary>
	/// None and any unlisted value fall back to white.
	/// </summary>
	Color getFontColor(ColorType type)
	{
		Color ret = Color.white;

		switch (type) {
		case ColorType.BG_BLACK:
			ret = C.kCOLOR_LABEL_BG_BLACK;
			break;
		case ColorType.BG_GREEN:
			ret = C.kCOLOR_LABEL_BG_GREEN;
			break;
		case ColorType.BG_WHITE:
			ret = C.kCOLOR_LABEL_BG_WHITE;
			break;
		case ColorType.BUTTON_HIGHLIGHTED:
			ret = C.kCOLOR_LABEL_BUTTON_HIGHLIGHTED;
			break;
		case ColorType.BUTTON_NORMAL:
			ret = C.kCOLOR_LABEL_BUTTON_NORMAL;
			break;
		case ColorType.BUTTON_OFF:
			ret = C.kCOLOR_LABEL_BUTTON_OFF;
			break;
		}

		return ret;
	}
	#endregion
}
