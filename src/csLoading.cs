using UnityEngine;

/// <summary>
/// The loading screen over every scene: up while a scene loads or the game waits, and touches are
/// blocked while it is up. The first scene holds it (tagged Loading); it is kept across scene loads.
/// </summary>
public class csLoading : MonoBehaviour
{
	[SerializeField]
	private GameObject _panel;
	[SerializeField]
	private UILabel _message;

	private bool _isLoading;

	public bool IsLoading
	{
		get { return _isLoading; }
	}

	public bool IsTouchDisable
	{
		get { return _isLoading; }
	}

	public static GameObject GetLoading(GameObject loadingObj)
	{
		DontDestroyOnLoad(loadingObj);
		return loadingObj;
	}

	void Awake()
	{
		StopLoading();
	}

	public void DrawLoading()
	{
		_isLoading = true;
		_panel.SetActive(true);
		_message.gameObject.SetActive(true);
	}

	public void StopLoading()
	{
		_isLoading = false;
		_panel.SetActive(false);
		_message.text = string.Empty;
		_message.gameObject.SetActive(false);
	}

	public void setString(string str)
	{
		_message.text = str;
	}

	// The dark panel with the loading image; the message and the touch block stay as they are.
	public void showLoadingPanel(bool isShow)
	{
		_panel.SetActive(isShow);
	}
}
