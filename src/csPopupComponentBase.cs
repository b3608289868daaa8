using UnityEngine;

/// <summary>
/// The base of a popup made from a prefab over the current screen; OnBack closes it.
/// </summary>
public class csPopupComponentBase : MonoBehaviour
{
	protected csGameManager GM { get; private set; }

	/// <summary>
	/// Makes the prefab under the parent and draws its panels addNumber deeper, over what the
	/// parent shows.
	/// </summary>
	protected static csPopupComponentBase getComponentFromPrefab(string path, GameObject parent, int addNumber)
	{
		GameObject go = csAssistFunc.LoadResObj(parent, path);
		foreach (UIPanel panel in go.GetComponentsInChildren<UIPanel>(true))
		{
			panel.depth += addNumber;
		}
		return go.GetComponent<csPopupComponentBase>();
	}

	protected virtual void Awake()
	{
		GM = C.GM();
	}

	protected virtual void Start()
	{
	}

	public void OnBack()
	{
		Destroy(gameObject);
	}
}
