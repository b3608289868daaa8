/*
 * Shows or hides _objContent when asked by the visibility root.
 */
using UnityEngine;

public class csListItemVisibleCheck : MonoBehaviour
{
	[SerializeField] GameObject _objContent;

	public void setActive(bool visible)
	{
		NGUITools.SetActive (_objContent, visible);
	}
}
