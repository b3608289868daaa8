using UnityEngine;

/// <summary>
/// The base of a scene's own page (the story): it reaches the game manager through GM once awake,
/// its page object carries the page's views, and it leaves for home or another scene.
/// </summary>
public class csSceneBase : MonoBehaviour
{
	protected csGameManager GM { get; private set; }

	// The object of this page, which holds the views the page works with.
	protected GameObject ObjectPage
	{
		get { return gameObject; }
	}

	protected virtual void Awake()
	{
		GM = C.GM();
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	/// <summary>
	/// Back to the story map. A stage id is the stage the map opens on, as the one the player
	/// watched last.
	/// </summary>
	public void OnMoveToHome(bool isNoStack, string stageId)
	{
		if (!string.IsNullOrEmpty(stageId))
		{
			PlayerPrefs.SetString("stageIdUserWatchedLast", stageId);
		}
		if (isNoStack)
		{
			GM.MoveSceneHome();
		}
		else
		{
			GM.MoveScene(csGameManager.SceneState.STORY_MAP, new csSceneSwapData());
		}
	}

	public void OnMoveToScene(csGameManager.SceneState state, csSceneSwapData data, bool isNoStack)
	{
		if (isNoStack)
		{
			GM.MoveSceneNoStack(state, data);
		}
		else
		{
			GM.MoveScene(state, data);
		}
	}
}
