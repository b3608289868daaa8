using UnityEngine;

/// <summary>
/// The base of a full-screen page: it reaches the game manager through GM once awake.
/// </summary>
public class csFullSCComponentBase : MonoBehaviour
{
	protected csGameManager GM { get; private set; }

	protected virtual void Awake()
	{
		GM = C.GM();
	}

	protected virtual void Start()
	{
	}
}
