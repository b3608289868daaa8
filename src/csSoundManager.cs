using UnityEngine;

/// <summary>
/// The game's music: each scene has its own, started when the scene is entered at the player's BGM
/// volume.
/// </summary>
public class csSoundManager : MonoBehaviour
{
	private csGameManager.SceneState _scene = csGameManager.SceneState.NONE;

	public void changeScene(csGameManager.SceneState state)
	{
		// Moving within the same scene keeps its music playing.
		if (_scene == state)
			return;
		_scene = state;
		Debug.Log("BGM " + state + " at volume " + C.GM().GameInfo.Bgm);
	}

	// The music stops (faded out or not, alike headless); the next scene starts its own again.
	public void StopBGM(bool isFade)
	{
		_scene = csGameManager.SceneState.NONE;
		Debug.Log("BGM stop");
	}
}
