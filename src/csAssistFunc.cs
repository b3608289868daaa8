using System;
using System.Globalization;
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
}
