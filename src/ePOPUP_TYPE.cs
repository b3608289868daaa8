/// <summary>
/// The buttons a popup shows: OK alone, or YES and NO.
/// </summary>
public enum ePOPUP_TYPE
{
	OK,
	YESNO,
}
