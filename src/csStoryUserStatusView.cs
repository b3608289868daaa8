using UnityEngine;

/// <summary>
/// The story's status bar: the scenario's titles, the player's HP and coins, how far through the
/// stage the story is, and the button to the option menu (a hidden child until it opens).
/// </summary>
public class csStoryUserStatusView : MonoBehaviour
{
	private const float kPROGRESS_TIME = 1f;

	[SerializeField] private UILabel _labelTitle;
	[SerializeField] private UILabel _labelSubTitle;
	[SerializeField] private UILabel _labelHp;
	[SerializeField] private UILabel _labelCoin;
	[SerializeField] private UIWidget _progressBar;
	[SerializeField] private csStoryOptionMenu _optionMenu;
	// The MONEY variant's option menu (its jump) and the bookmark menu: this variant has neither.
	private csStoryMenuBase _optionMoneyMenu;
	private csStoryMenuBase _sioriMenu;

	public csStory Story { get; set; }

	public csStoryMenuBase OptionMenu
	{
		get { return _optionMenu; }
	}

	public csStoryMenuBase OptionMoneyMenu
	{
		get { return _optionMoneyMenu; }
	}

	public csStoryMenuBase SioriMenu
	{
		get { return _sioriMenu; }
	}

	public bool IsOptionOpened
	{
		get { return _optionMenu.IsOpen; }
	}

	void Awake()
	{
		_optionMenu.gameObject.SetActive(false);
	}

	void Start()
	{
		CommitView();
	}

	public void OnOption()
	{
		_optionMenu.Open();
	}

	// The player's HP and coins as they are now.
	public void CommitView()
	{
		StatusInfo status = C.GM().GameInfo.StatusInfo;
		_labelHp.text = status.HP.ToString();
		_labelCoin.text = status.Coin.ToString();
	}

	// The titles of the scenario the story plays (the data the story scene was given).
	public void resetTitles()
	{
		csStorySwapData data = C.GM().CheckSwapData<csStorySwapData>();
		if (data != null)
		{
			_labelTitle.text = data.StoryData.StageTitle;
			_labelSubTitle.text = data.StoryData.SceneSubTitle;
		}
	}

	/// <summary>
	/// The bar fills to the share of the stage's rows read before this scenario: 8 of 24 rows
	/// fill a third.
	/// </summary>
	public void PlayProgressBar()
	{
		csStorySwapData data = C.GM().CheckSwapData<csStorySwapData>();
		csStoryDatasThief datas = data == null ? null : data.StoryData as csStoryDatasThief;
		if (datas == null || datas.StageRowCount <= 0)
		{
			return;
		}
		float rate = (float)datas.CurrentRowCount / datas.StageRowCount;
		iTweenManager.PlayWithHashTable(0f, rate, kPROGRESS_TIME, 0f, "updateProgress", iTween.EaseType.linear.ToString(), iTween.LoopType.none, gameObject, null, null);
	}

	private void updateProgress(float rate)
	{
		_progressBar.transform.localScale = new Vector3(rate, 1f, 1f);
	}
}
