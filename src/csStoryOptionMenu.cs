using UnityEngine;

/// <summary>
/// The story's option menu: the auto play and vibration toggles and the text speed slider (normal
/// to the left, fast to the right). A change is kept in the player's story settings and told to
/// the story.
/// </summary>
public class csStoryOptionMenu : csStoryMenuBase
{
	private const string kON = "ON";
	private const string kOFF = "OFF";

	[SerializeField] private UILabel _labelAutoPlay;
	[SerializeField] private UILabel _labelVibe;

	public override void Open()
	{
		base.Open();
		showValues();
	}

	public void OnToggleAutoPlay()
	{
		csGameInfo info = GM.GameInfo;
		GM.SaveStorySettingData(info.Vibe, info.PlaySpeed, !info.AutoPlay);
		showValues();
		changeToggle(ToggleOption.IsPlay, info.AutoPlay);
	}

	public void OnToggleVibe()
	{
		csGameInfo info = GM.GameInfo;
		GM.SaveStorySettingData(!info.Vibe, info.PlaySpeed, info.AutoPlay);
		showValues();
		changeToggle(ToggleOption.IsVibe, info.Vibe);
	}

	public void OnSpeedSliderChanged(float value)
	{
		csGameInfo info = GM.GameInfo;
		GM.SaveStorySettingData(info.Vibe, value >= 0.5f, info.AutoPlay);
		changeSlider(value);
	}

	private void showValues()
	{
		_labelAutoPlay.text = GM.GameInfo.AutoPlay ? kON : kOFF;
		_labelVibe.text = GM.GameInfo.Vibe ? kON : kOFF;
	}
}
