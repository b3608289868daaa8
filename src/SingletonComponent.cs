using UnityEngine;

/// <summary>
/// A component of which one lives at a time: Instance finds it, or makes it on its own object that stays across scenes.
/// </summary>
public class SingletonComponent<T> : MonoBehaviour where T : SingletonComponent<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
				if (_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<T>();
				}
			}
			return _instance;
		}
	}
}
