using System.Threading;

/// <summary>
/// Knows the engine's main thread, the one it was made on.
/// </summary>
public class SettingsManager : SingletonComponent<SettingsManager>
{
	private Thread _mainThread;

	void Awake()
	{
		_mainThread = Thread.CurrentThread;
	}

	public bool IsMainThread
	{
		get { return Thread.CurrentThread == _mainThread; }
	}
}
