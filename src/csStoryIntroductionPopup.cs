using UnityEngine;

/// <summary>
/// The introduction of a THIEF side story not read yet: its title, kind and cost. Read tells
/// evIntroductionRead, whose listener spends the coins and then moves on (moveSideStory) or closes it.
/// </summary>
public class csStoryIntroductionPopup : csPopupComponentBase
{
	private const string kPREFAB = "Prefabs/StoryMap/StoryIntroductionPopup";

	public delegate void IntroductionRead(csStoryIntroductionPopup popup);
	public event IntroductionRead evIntroductionRead;

	[SerializeField] private UILabel _labelTitle;
	[SerializeField] private UILabel _labelCoin;
	[SerializeField] private UISprite _spriteSideType;

	// A side story read before needs no introduction: null, and the caller goes on at once.
	public static csStoryIntroductionPopup showPopup(string stageId, bool isUnRead, int needCoin, string sideType, string stageTitle)
	{
		if (!isUnRead)
			return null;
		csStoryIntroductionPopup popup = (csStoryIntroductionPopup)getComponentFromPrefab(kPREFAB, C.MAINROOT(), 100);
		popup._labelTitle.text = stageTitle;
		popup._labelCoin.text = needCoin.ToString();
		popup._spriteSideType.spriteName = "img_side_" + sideType;
		return popup;
	}

	public void OnRead()
	{
		if (evIntroductionRead != null)
			evIntroductionRead(this);
	}

	public void OnClose()
	{
		OnBack();
	}

	public void moveSideStory(string stageId, int needCoin)
	{
		OnBack();
		bool isCurrentStoryMap = C.GM().eSceneState == csGameManager.SceneState.STORY_MAP;
		GameHandlerThief.moveSideStory(csGameManager.SceneState.STORY_MAP, stageId, needCoin, isCurrentStoryMap);
	}
}
