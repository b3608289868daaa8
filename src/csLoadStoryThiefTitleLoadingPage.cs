using UnityEngine;

/// <summary>
/// THIEF's scenario title page over a story being loaded: once the story is ready it shows the
/// "tap to go on" picture, and the tap closes the page and starts the story.
/// </summary>
public class csLoadStoryThiefTitleLoadingPage : MonoBehaviour
{
	public delegate void TapNext();

	[SerializeField] private GameObject _objTapNext;
	private TapNext _evTapNext;

	void Awake()
	{
		_objTapNext.SetActive(false);
	}

	public void showTapNextImage(TapNext evTapNext)
	{
		_evTapNext = evTapNext;
		_objTapNext.SetActive(true);
	}

	public void OnTapNext()
	{
		if (_evTapNext == null)
		{
			return;
		}
		_evTapNext();
		_evTapNext = null;
		Destroy(gameObject);
	}
}
