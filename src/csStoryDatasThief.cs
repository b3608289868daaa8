/// <summary>
/// The story data of the variants with a progress bar (THIEF, and the Detect ones through
/// csStoryDatasDetect): how many rows the stage has and how many were read before this scenario.
/// </summary>
public class csStoryDatasThief : csStoryDatas
{
	public int StageRowCount { get; private set; }
	public int CurrentRowCount { get; private set; }

	public void SetProgressRowCount(int stageRowCount, int currentRowCount)
	{
		StageRowCount = stageRowCount;
		CurrentRowCount = currentRowCount;
	}
}
