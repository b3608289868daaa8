using UnityEngine;

/// <summary>
/// The play button of a THIEF season card: the selected stage's look and cost, and the season's
/// progress gauge.
/// </summary>
public class csStoryMapThiefPlayBtn : MonoBehaviour
{
	[SerializeField]
	private UISprite _spriteBtn;
	[SerializeField]
	private UILabel _labelCoin;
	[SerializeField]
	private UISprite _spriteProgress;

	public void setStatus(ThiefStageData data)
	{
		_spriteBtn.spriteName = data.IsCanRead ? "btn_home_play" : "btn_home_play_disable";
		_labelCoin.text = data.NeedCoin.ToString();
	}

	// 0 to 1.
	public void setProgress(float progress)
	{
		_spriteProgress.fillAmount = progress;
	}
}
