using UnityEngine;

/// <summary>
/// The base of a variant's top page: a tap to start hides the prompt, plays the page's animation
/// and moves on to the story, the way each variant's MoveToStory decides.
/// </summary>
public class csTopProjectTopPage : csFullSCComponentBase
{
	[SerializeField] private UIButton _buttonTapToStart;
	[SerializeField] private UIWidget _widgetTapToStart;
	[SerializeField] private Animation _animTopPage;

	public void OnTapToStart()
	{
		HideTapToStart();
		StartTopPageAnimation();
		MoveToStory();
	}

	protected virtual void MoveToStory()
	{
	}

	public virtual void ShowTapToStart()
	{
		_buttonTapToStart.enabled = true;
		_widgetTapToStart.alpha = 1f;
	}

	public virtual void HideTapToStart()
	{
		_buttonTapToStart.enabled = false;
		_widgetTapToStart.alpha = 0f;
	}

	public virtual void StartTopPageAnimation()
	{
		_animTopPage.Play();
	}
}
