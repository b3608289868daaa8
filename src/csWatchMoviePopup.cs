using System;
using UnityEngine;

/// <summary>
/// Offers a reward movie (the movie-ad service, csAdfuriManager). Watched to its end, one of the
/// player's reward movies is used and evWatched is told; the popup closes either way, or on close.
/// </summary>
public class csWatchMoviePopup : csPopupComponentBase
{
	private const string kPREFAB = "Prefabs/Common/WatchMoviePopup";

	[SerializeField] private UILabel _labelMessage;

	private Action _evWatched;

	public static csWatchMoviePopup show(Action evWatched)
	{
		csWatchMoviePopup popup = (csWatchMoviePopup)getComponentFromPrefab(kPREFAB, C.MAINROOT(), 100);
		popup._labelMessage.text = csGameManager.GetString("GH000011").Replace("@d", C.GM().GameInfo.MovieRewardLimitCount.ToString());
		popup._evWatched = evWatched;
		return popup;
	}

	public void OnWatch()
	{
		SingletonMonoBehaviour<csAdfuriManager>.ShareInstance<csAdfuriManager>().playMovie(delegate(bool isWatched)
		{
			if (isWatched)
			{
				GM.GameInfo.MovieRewardLimitCount--;
				if (_evWatched != null)
					_evWatched();
			}
			OnBack();
		});
	}

	public void OnClose()
	{
		OnBack();
	}
}
