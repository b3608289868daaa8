using System.Text;
using UnityEngine;

/// <summary>
/// The game's debug log: printed only in a debug build.
/// </summary>
public class MyDebug
{
	[System.Diagnostics.Conditional("DEBUG")]
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	// Each "@@" in the format takes the next argument, in order.
	[System.Diagnostics.Conditional("DEBUG")]
	public static void LogFotmat(string format, params object[] args)
	{
		string[] parts = format.Split(new[] { "@@" }, System.StringSplitOptions.None);
		StringBuilder sb = new StringBuilder(parts[0]);
		for (int i = 1; i < parts.Length; i++)
		{
			sb.Append(i - 1 < args.Length ? args[i - 1] : null);
			sb.Append(parts[i]);
		}
		Debug.Log(sb.ToString());
	}
}
