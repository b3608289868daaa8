using UnityEngine;

/// <summary>
/// The game's constants and switches.
/// </summary>
public class C
{
	#region Screen
	public const float kSC_WIDTH = 640f;
	public const float kSC_HEIGHT = 1136f;
	#endregion

	#region Label colours
	public static readonly Color kCOLOR_LABEL_BG_BLACK = new Color(0f, 0f, 0f, 1f);
	public static readonly Color kCOLOR_LABEL_BG_GREEN = new Color(0.2f, 0.6f, 0.3f, 1f);
	public static readonly Color kCOLOR_LABEL_BG_WHITE = new Color(1f, 1f, 1f, 1f);
	public static readonly Color kCOLOR_LABEL_BUTTON_HIGHLIGHTED = new Color(1f, 0.85f, 0.3f, 1f);
	public static readonly Color kCOLOR_LABEL_BUTTON_NORMAL = new Color(1f, 1f, 1f, 1f);
	public static readonly Color kCOLOR_LABEL_BUTTON_OFF = new Color(0.5f, 0.5f, 0.5f, 1f);
	#endregion

	#region Phone
	public enum PROJECT { THIEF, MONEY, DETECT, DETECT2, SUMATORI }

	// The game this build is; the other variants' code stays in and is reached only by their tests.
	public const PROJECT kPROJECT = PROJECT.SUMATORI;
	#endregion
}
