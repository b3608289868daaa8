using UnityEngine;

/// <summary>
/// A component with one live instance, reached through its type.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	// The live instance (found in the scene if it has not woken yet); null when there is none.
	public static T Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<T>();
			return _instance;
		}
	}

	public static T getInstance
	{
		get { return Instance; }
	}

	// The live instance, made on a new object when there is none.
	public static U ShareInstance<U>() where U : T
	{
		if (Instance == null)
			new GameObject(typeof(U).Name).AddComponent<U>();
		return (U)(object)Instance;
	}

	// The first instance to wake is the one; a later one removes itself.
	protected virtual void Awake()
	{
		if (_instance == null)
			_instance = this as T;
		else if (_instance != this)
			Destroy(this);
	}
}
