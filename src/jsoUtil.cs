/// <summary>
/// Reads the server's JSON replies: the result flag, and values under "res_data" by key (and by
/// index in a list). A value that is missing reads as "" or 0, never null.
/// </summary>
public class jsoUtil
{
	private const string kRESULT_SUCCESS = "S";

	public static bool jsoResultCheck(JSONObject jso)
	{
		return Read(jso, "result").Equals(kRESULT_SUCCESS);
	}

	public static string jsoStringRead(JSONObject jso, string key1, string key2)
	{
		return Read(jso, key1, key2);
	}

	public static string jsoStringRead(JSONObject jso, string key1, string key2, string key3)
	{
		return Read(jso, key1, key2, key3);
	}

	public static string jsoStringRead(JSONObject jso, string key1, string key2, int index, string key3)
	{
		return Read(jso, key1, key2, index, key3);
	}

	public static int jsoIntRead(JSONObject jso, string key1, string key2)
	{
		return csAssistFunc.ToInt(Read(jso, key1, key2));
	}

	public static int jsoIntRead(JSONObject jso, string key1, string key2, string key3)
	{
		return csAssistFunc.ToInt(Read(jso, key1, key2, key3));
	}

	public static int jsoIntRead(JSONObject jso, string key1, string key2, int index, string key3)
	{
		return csAssistFunc.ToInt(Read(jso, key1, key2, index, key3));
	}

	public static float jsoFloatRead(JSONObject jso, string key1, string key2)
	{
		return csAssistFunc.ToFloat(Read(jso, key1, key2));
	}

	public static byte jsoByteRead(JSONObject jso, string key1, string key2, int index, string key3)
	{
		return (byte)csAssistFunc.ToInt(Read(jso, key1, key2, index, key3));
	}

	// Follows the keys (a string for an object, an int for a list). A string value reads as its
	// text, any other value (a list, an object, a number) as its JSON.
	private static string Read(JSONObject jso, params object[] path)
	{
		JSONObject node = jso;
		foreach (object step in path)
		{
			if (node == null)
				break;
			node = step is int ? node[(int)step] : node[(string)step];
		}
		return node == null ? string.Empty : node.ToString();
	}
}
