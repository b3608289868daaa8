using UnityEngine;

/// <summary>
/// A grid whose children are also reached by their place in it.
/// </summary>
public class csUIGrid : UIGrid
{
	public Transform GetChild(int index)
	{
		return GetChildList()[index];
	}
}
