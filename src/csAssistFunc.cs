using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Small helpers the game's classes share.
/// </summary>
public class csAssistFunc
{
	#region Convert
	// Server and master values arrive as text; an empty or malformed value reads as zero.
	public static int ToInt(string str)
	{
		int ret;
		return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out ret) ? ret : 0;
	}

	public static float ToFloat(string str)
	{
		float ret;
		return float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out ret) ? ret : 0f;
	}

	public static double ToDouble(string str)
	{
		double ret;
		return double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out ret) ? ret : 0d;
	}
	#endregion

	#region Transform
	public static void LocalTransformSetX(Transform trans, float x)
	{
		Vector3 pos = trans.localPosition;
		pos.x = x;
		trans.localPosition = pos;
	}

	public static void LocalTransformSetY(Transform trans, float y)
	{
		Vector3 pos = trans.localPosition;
		pos.y = y;
		trans.localPosition = pos;
	}
	#endregion

	#region Phone
	// Saved keys and values are kept unreadable: the UTF-8 bytes mixed with a fixed key, then Base64.
	// The same text always gives the same result, so an encrypted key finds its value again.
	private static readonly byte[] kCRYPT_KEY = System.Text.Encoding.UTF8.GetBytes("csAssistFunc");

	public static string EncriptString(string str)
	{
		return Convert.ToBase64String(Crypt(System.Text.Encoding.UTF8.GetBytes(str)));
	}

	public static string DecriptString(string str)
	{
		return System.Text.Encoding.UTF8.GetString(Crypt(Convert.FromBase64String(str)));
	}

	private static byte[] Crypt(byte[] data)
	{
		for (int i = 0; i < data.Length; i++)
			data[i] ^= kCRYPT_KEY[i % kCRYPT_KEY.Length];
		return data;
	}
	#endregion

	#region Game manager
	private static readonly DateTime kUNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static double ConvertToUnixTimestamp(DateTime date)
	{
		return (date.ToUniversalTime() - kUNIX_EPOCH).TotalSeconds;
	}

	// Deletes the folder with everything in it.
	public static void DeleteDirectory(string path)
	{
		Directory.Delete(path, true);
	}

	// A prefab from Resources, made as a child of the parent.
	public static GameObject LoadResObj(GameObject parent, string path)
	{
		return NGUITools.AddChild(parent, Resources.Load(path, typeof(GameObject)) as GameObject);
	}
	#endregion

	#region Pages
	// The build's own prefabs are Prefabs/<folder>/<name> (Prefabs/<name> without a folder).
	private static string ProjectPrefabPath(string folder, string name)
	{
		return string.IsNullOrEmpty(folder) ? "Prefabs/" + name : "Prefabs/" + folder + "/" + name;
	}

	// The prefab made as a child of the target, by the component the caller wants of it.
	public static T LoadTargetProjectPrefab<T>(GameObject target, string folder, string name) where T : Component
	{
		return LoadResObj(target, ProjectPrefabPath(folder, name)).GetComponent<T>();
	}

	// The prefab made on its own (the caller places it); null when there is no such prefab.
	public static T LoadProjectPrefab<T>(string folder, string name) where T : Component
	{
		GameObject prefab = Resources.Load(ProjectPrefabPath(folder, name), typeof(GameObject)) as GameObject;
		return prefab == null ? null : ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<T>();
	}
	#endregion

	#region Load story
	// A story image's name may carry a folder ("chara/ch01"); its file is kept under STORY/ in the
	// documents folder: the folder ("STORY/chara/") and the file name ("ch01").
	public static string ConvertAssetBundleImageToPath(string name)
	{
		return "STORY/" + name.Substring(0, name.LastIndexOf('/') + 1);
	}

	public static string ConvertAssetBundleImageToFilename(string name)
	{
		return name.Substring(name.LastIndexOf('/') + 1);
	}
	#endregion

	#region Story flow
	// A prefab from Resources, made on its own at the root; null when there is no such prefab.
	public static GameObject LoadResObj(string path)
	{
		GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
		return prefab == null ? null : (GameObject)UnityEngine.Object.Instantiate(prefab);
	}
	#endregion

	#region Story
	// The text with every match of the pattern taken out.
	public static string strSubRegex(string str, string pattern)
	{
		return System.Text.RegularExpressions.Regex.Replace(str, pattern, string.Empty);
	}
	#endregion
}
