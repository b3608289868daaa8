using UnityEngine;

/// <summary>
/// The base of the story's menus (a child of the status view, hidden until opened): the events
/// the story hooks, raised by the menu's buttons, toggles and slider.
/// </summary>
public abstract class csStoryMenuBase : csPopupComponentBase
{
	public enum ToggleOption { IsPlay, IsVibe }

	public delegate void OptionHistory();
	public event OptionHistory evOptionHistory;

	public delegate void OptionAbort();
	public event OptionAbort evOptionAbort;

	public delegate void OptionSliderValueChanged(float value);
	public event OptionSliderValueChanged evOptionSliderValueChanged;

	public delegate void OptionToggleValueChanged(ToggleOption option, bool value);
	public event OptionToggleValueChanged evOptionToggleValueChanged;

	public delegate void OptionToggleValueChangedWithOption(ToggleOption option);
	public event OptionToggleValueChangedWithOption evOptionToggleValueChangedWithOption;

	// A menu that moves the story to another row (by its idx).
	public delegate void OptionJump(int idx);
	public event OptionJump evOptionJump;

	public bool IsOpen
	{
		get { return gameObject.activeSelf; }
	}

	public virtual void Open()
	{
		gameObject.SetActive(true);
	}

	public void OnClose()
	{
		gameObject.SetActive(false);
	}

	public void OnHistory()
	{
		if (evOptionHistory != null)
		{
			evOptionHistory();
		}
	}

	public void OnAbort()
	{
		OnClose();
		if (evOptionAbort != null)
		{
			evOptionAbort();
		}
	}

	protected void changeSlider(float value)
	{
		if (evOptionSliderValueChanged != null)
		{
			evOptionSliderValueChanged(value);
		}
	}

	protected void changeToggle(ToggleOption option, bool value)
	{
		if (evOptionToggleValueChanged != null)
		{
			evOptionToggleValueChanged(option, value);
		}
		if (evOptionToggleValueChangedWithOption != null)
		{
			evOptionToggleValueChangedWithOption(option);
		}
	}
}
