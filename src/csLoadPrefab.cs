/*
 * On Awake, instantiates the assigned prefab, if any, as a child of this GameObject at local
 * position zero.
 */
using UnityEngine;

public class csLoadPrefab : MonoBehaviour
{
	// =========================================================================
	[SerializeField] private		GameObject				_prefab;			// 呼び出すプレハブ

	// =========================================================================
	void Awake()
	{
		if( _prefab != null ) {
			GameObject go = Instantiate( _prefab );
			if( go != null ) {
				go.transform.parent = this.gameObject.transform;
				go.transform.localPosition = Vector3.zero;
			}

		}
	}
}
