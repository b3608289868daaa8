/// <summary>
/// What a scene is entered with: the scene it came from (where MovePrevScene goes back to), how the
/// new scene starts (SceneInitType) and how the previous one starts again on the way back
/// (ScenePrevInitType). Scenes that need more derive their own data from it.
/// </summary>
public class csSceneSwapData
{
	public csGameManager.SceneState PrevScene { get; private set; }
	public byte SceneInitType { get; private set; }
	public byte ScenePrevInitType { get; private set; }

	// When set, going back enters the previous scene with this data instead.
	public csSceneSwapData PrevInitSwapData { get; set; }

	public csSceneSwapData()
		: this(csGameManager.SceneState.NONE)
	{
	}

	public csSceneSwapData(csGameManager.SceneState prevScene)
		: this(prevScene, 0)
	{
	}

	public csSceneSwapData(csGameManager.SceneState prevScene, byte initType)
		: this(prevScene, initType, 0)
	{
	}

	public csSceneSwapData(csGameManager.SceneState prevScene, byte initType, byte prevInitType)
	{
		PrevScene = prevScene;
		SceneInitType = initType;
		ScenePrevInitType = prevInitType;
	}

	// Going back with this data: the previous scene starts the way it asked to start again.
	public void OverWriteInitTypeFromPrevInitType()
	{
		SceneInitType = ScenePrevInitType;
	}

	public void OverWriteInitTypeFromSwapData(csSceneSwapData data)
	{
		SceneInitType = data.SceneInitType;
		ScenePrevInitType = data.ScenePrevInitType;
	}
}
