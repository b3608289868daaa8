using UnityEngine;

/// <summary>
/// The MONEY variant's page of the story about to be played: its stage and scene titles, thumbnail
/// and the HP it costs. A story shows it over itself while its next stage loads.
/// </summary>
public class csReadyStoryMoneyPage : csFullSCComponentBase
{
	[SerializeField] private UILabel _labelStageTitle;
	[SerializeField] private UILabel _labelStageSubTitle;
	[SerializeField] private UILabel _labelSceneSubTitle;
	[SerializeField] private UILabel _labelNeedHp;
	[SerializeField] private UITexture _texThumbnail;

	// The page shows once it is given its story; until then (a story's empty reference to it) it is hidden.
	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}

	public void Init(csReadyStorySwapData data)
	{
		gameObject.SetActive(true);
		csReadyStorySwapData.Money money = data.MoneyData;
		_labelStageTitle.text = money.StageTitle;
		_labelStageSubTitle.text = money.StageSubTitle;
		_labelSceneSubTitle.text = money.SceneSubTitle;
		_labelNeedHp.text = money.NeedHPTicket.ToString();
		_texThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + money.SceneThumbnail);
	}
}
