using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story's animations: the ones a scenario's rows name (Prefabs/Story/Animation/name), loaded
/// when the scenario starts, and what the one playing asks of the story. An another-mode
/// animation takes the story over and hides the text; a looping one moves the rows on itself.
/// </summary>
public class csStoryAnimation : MonoBehaviour
{
	private const string kPATH_ANIMATION = "Prefabs/Story/Animation/";

	public delegate void FinishedCapture();
	public event FinishedCapture evFinishedCapture;

	public delegate void FinishedAnimation();
	public event FinishedAnimation evFinishedAnimation;

	public delegate void NeedResetStoryDraw();
	public event NeedResetStoryDraw evNeedReset;

	public class STAniInfo
	{
		public string name = string.Empty;
		public bool isAnotherMode;
		public bool isAnotherModeLoop;
	}

	private Dictionary<string, GameObject> _animations = new Dictionary<string, GameObject>();

	// No animation plays until a row starts one.
	public STAniInfo currentSTAniInfo = new STAniInfo();

	// The scenario's animation names (none is null); a name without a prefab is logged and left out.
	public void loadAnimations(HashSet<string> names)
	{
		_animations.Clear();
		if (names == null)
		{
			return;
		}
		foreach (string name in names)
		{
			GameObject prefab = Resources.Load(kPATH_ANIMATION + name, typeof(GameObject)) as GameObject;
			if (prefab == null)
			{
				Debug.Log("Story animation " + name + " not found");
				continue;
			}
			_animations[name] = prefab;
		}
	}

	// The row's text is hidden while its animation plays in another mode.
	public bool isDontShowLabelMode(string animationStr)
	{
		return currentSTAniInfo.isAnotherMode && currentSTAniInfo.name.Equals(animationStr);
	}

	// Rows to play on in another mode would be queued by effects put off; none are, so none waits.
	public bool isEnableAnotherStoryModeNextRowData()
	{
		return false;
	}

	// The animations play the same whatever the options; the story tells them of a change all the same.
	public void evChangedOption(csStoryMenuBase.ToggleOption option)
	{
	}

	// A story loaded again starts with no animation playing.
	public void debugResetObject()
	{
		currentSTAniInfo = new STAniInfo();
	}
}
