/// <summary>
/// What the story's camera is doing: the kind of camera work and whether it loops.
/// </summary>
public class CameraInfo
{
	// all_loop repeats until the next camera work replaces it.
	public enum CamLoopType { NORMAL, all_loop }

	public csStoryCameraWork.CameraWorkType CamType { get; private set; }
	public CamLoopType LoopType { get; private set; }

	public CameraInfo(csStoryCameraWork.CameraWorkType camType, CamLoopType loopType)
	{
		CamType = camType;
		LoopType = loopType;
	}
}
