/// <summary>
/// Where a stage belongs: the main files, the prologue, the tutorial, or a file still to come.
/// </summary>
public enum DetectPageGroupKind
{
	Main,
	Prologue,
	Tutorial,
	CommingSoon,
}
