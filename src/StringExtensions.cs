/// <summary>
/// Conversions called on a string, as server and master values arrive as text.
/// </summary>
public static class StringExtensions
{
	public static int ToInt(this string str)
	{
		return csAssistFunc.ToInt(str);
	}
}
