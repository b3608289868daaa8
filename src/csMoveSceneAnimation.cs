using System.Collections;
using UnityEngine;

/// <summary>
/// The fade between screens: an overlay over the current screen that fades in (FadeOutAlpha, the
/// screen goes dark) or out (FadeInAlpha, the screen shows again) and then calls back. A faded-out
/// overlay stays until Remove or the next scene; a faded-in one removes itself.
/// </summary>
public class csMoveSceneAnimation : MonoBehaviour
{
	public delegate void FadeEvent(csMoveSceneAnimation anim);

	private const string kPREFAB = "Prefabs/Common/MoveSceneAnimation";
	private const float kFADE_TIME = 0.3f;

	[SerializeField] private UIWidget _widgetFade;

	private FadeEvent _evFaded;
	private bool _isFadeIn;

	public static void FadeOutAlpha(FadeEvent evFaded)
	{
		create(0f, 1f, evFaded, false);
	}

	public static void FadeInAlpha(FadeEvent evFaded)
	{
		create(1f, 0f, evFaded, true);
	}

	private static void create(float from, float to, FadeEvent evFaded, bool isFadeIn)
	{
		csMoveSceneAnimation anim = csAssistFunc.LoadResObj(C.MAINROOT(), kPREFAB).GetComponent<csMoveSceneAnimation>();
		anim._evFaded = evFaded;
		anim._isFadeIn = isFadeIn;
		anim._widgetFade.alpha = from;
		iTween.ValueTo(anim.gameObject, new Hashtable { { "from", from }, { "to", to }, { "time", kFADE_TIME }, { "onupdate", "OnUpdateAlpha" }, { "oncomplete", "OnCompleteFade" } });
	}

	void OnUpdateAlpha(float alpha)
	{
		_widgetFade.alpha = alpha;
	}

	void OnCompleteFade()
	{
		if (_evFaded != null)
			_evFaded(this);
		if (_isFadeIn)
			Remove();
	}

	public void Remove()
	{
		Destroy(gameObject);
	}
}
