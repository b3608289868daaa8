using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the story's rows: each layer's pictures on its textures (backgrounds, their effects, the
/// characters at their stage positions, the effects over them, the heroine, the front effects) and
/// the row's text through a type effect. A picture with frames (name_1, name_2…) plays them once.
/// </summary>
public class csStoryDraw : MonoBehaviour
{
	private const string kPREFAB_TALK_CHAR = "Prefabs/Story/TalkChar";
	private const float kFRAME_TIME = 0.1f;

	// The blur of a row's depth of field; this build draws none, so the drawer has no blur manager.
	public class BlurManager
	{
		public bool IsAnimationNow { get; private set; }
	}

	[SerializeField] private TypeEffect _typeEffect;

	private csStoryDataManager _dataManager;
	private UITexture[] _bg;
	private UITexture[] _efBg;
	private UITexture[] _img;
	private UITexture[] _efCg;
	private UITexture _heroine;
	private UITexture[] _efFront;
	private List<csTalkChar> _talkChars = new List<csTalkChar>();
	private Dictionary<string, Transform> _positions = new Dictionary<string, Transform>();
	private List<UITexture> _animating = new List<UITexture>();

	// The row being drawn, layer by layer (the story's Row).
	private SceneData.SpriteData[] _rowBg;
	private SceneData.SpriteData[] _rowEfBg;
	private SceneData.SpriteData[] _rowImg;
	private SceneData.SpriteData[] _rowEfCg;
	private SceneData.SpriteData _rowHeroine;
	private SceneData.SpriteData[] _rowEfFront;

	public List<csTalkChar> TalkChars
	{
		get { return _talkChars; }
	}

	public BlurManager BlurMgr { get; private set; }

	/// <summary>
	/// Makes the layers' textures, back to front: BG_1-2, EF_BG_1-2, the characters IMG_1-7,
	/// EF_CG_1-4, HEROINE, EF_F_1-3.
	/// </summary>
	public void Init(csStoryDataManager dataManager)
	{
		_dataManager = dataManager;
		_bg = makeLayer("BG_", 2);
		_efBg = makeLayer("EF_BG_", 2);
		_img = new UITexture[7];
		for (int i = 0; i < _img.Length; i++)
		{
			csTalkChar talkChar = csAssistFunc.LoadResObj(gameObject, kPREFAB_TALK_CHAR).GetComponent<csTalkChar>();
			talkChar.name = "IMG_" + (i + 1);
			talkChar.gameObject.SetActive(false);
			_talkChars.Add(talkChar);
			_img[i] = talkChar.Body;
		}
		_efCg = makeLayer("EF_CG_", 4);
		_heroine = makeLayer("HEROINE", 1)[0];
		_efFront = makeLayer("EF_F_", 3);
		_typeEffect.evSetAnimationFrame += evSetAnimationFrame;
	}

	private UITexture[] makeLayer(string name, int count)
	{
		UITexture[] layer = new UITexture[count];
		for (int i = 0; i < count; i++)
		{
			GameObject obj = new GameObject(count > 1 ? name + (i + 1) : name);
			obj.transform.SetParent(transform, false);
			obj.SetActive(false);
			layer[i] = obj.AddComponent<UITexture>();
		}
		return layer;
	}

	/// <summary>
	/// The stage positions the story's sprites use ("C", "L1"…): one anchor each, where the
	/// characters placed there stand.
	/// </summary>
	public void updatePositions(List<string> posKeys)
	{
		foreach (string key in posKeys)
		{
			if (!_positions.ContainsKey(key))
			{
				GameObject obj = new GameObject(key);
				obj.transform.SetParent(transform, false);
				_positions[key] = obj.transform;
			}
		}
	}

	public void setSprites(SceneData.SpriteData[] bg, SceneData.SpriteData[] efBg, SceneData.SpriteData[] img,
		SceneData.SpriteData[] efCg, SceneData.SpriteData heroine, SceneData.SpriteData[] efFront)
	{
		_rowBg = bg;
		_rowEfBg = efBg;
		_rowImg = img;
		_rowEfCg = efCg;
		_rowHeroine = heroine;
		_rowEfFront = efFront;
	}

	// The layers are shown again after a reset.
	public void setViews()
	{
		gameObject.SetActive(true);
	}

	public void drawBG()
	{
		drawLayer(_bg, _rowBg);
	}

	public void drawEfBg()
	{
		drawLayer(_efBg, _rowEfBg);
	}

	public void drawEfCg()
	{
		drawLayer(_efCg, _rowEfCg);
	}

	public void drawHeroine()
	{
		drawLayer(new UITexture[] { _heroine }, new SceneData.SpriteData[] { _rowHeroine });
	}

	public void drawEffectFront()
	{
		drawLayer(_efFront, _rowEfFront);
	}

	/// <summary>
	/// Each character cell: its picture (an eyes picture of an animated one, with its frames), its
	/// mouth and mouth frames, and the stage position it stands at ("L1(2)" stands at L1).
	/// </summary>
	public void drawCh()
	{
		for (int i = 0; _rowImg != null && i < _rowImg.Length && i < _talkChars.Count; i++)
		{
			SceneData.SpriteData data = _rowImg[i];
			if (data == null || data.IsNullOrEmpty())
			{
				continue;
			}
			csTalkChar talkChar = _talkChars[i];
			if (data.isNone())
			{
				talkChar.clear();
				continue;
			}
			talkChar.setData(_dataManager.getTexData(data.Fullname), _dataManager.getTexData(data.FullnameMouse), _dataManager.getAnimDatas(data.FullnameMouse));
			playFrames(talkChar.Body, data.Fullname);
			string key = string.IsNullOrEmpty(data.position) ? string.Empty : data.position.Split('(')[0];
			Transform anchor;
			if (_positions.TryGetValue(key, out anchor))
			{
				talkChar.transform.SetParent(anchor, false);
			}
		}
	}

	// A null cell leaves its slot as the rows before drew it; NONE clears it.
	private void drawLayer(UITexture[] slots, SceneData.SpriteData[] datas)
	{
		for (int i = 0; datas != null && i < datas.Length && i < slots.Length; i++)
		{
			SceneData.SpriteData data = datas[i];
			if (data == null || data.IsNullOrEmpty())
			{
				continue;
			}
			bool isShow = !data.isNone();
			slots[i].mainTexture = isShow ? _dataManager.getTexData(data.Fullname) : null;
			slots[i].gameObject.SetActive(isShow);
			if (isShow)
			{
				playFrames(slots[i], data.Fullname);
			}
		}
	}

	private void playFrames(UITexture slot, string name)
	{
		List<Texture> frames = _dataManager.getAnimDatas(name);
		if (frames != null)
		{
			StartCoroutine(playFramesProc(slot, frames));
		}
	}

	private IEnumerator playFramesProc(UITexture slot, List<Texture> frames)
	{
		_animating.Add(slot);
		foreach (Texture frame in frames)
		{
			slot.mainTexture = frame;
			yield return new WaitForSeconds(kFRAME_TIME);
		}
		_animating.Remove(slot);
	}

	// A new chapter: every picture and the text are cleared.
	public void resetDrawObjs()
	{
		StopAllCoroutines();
		_animating.Clear();
		foreach (UITexture[] layer in new UITexture[][] { _bg, _efBg, _efCg, new UITexture[] { _heroine }, _efFront })
		{
			foreach (UITexture slot in layer)
			{
				slot.mainTexture = null;
				slot.gameObject.SetActive(false);
			}
		}
		foreach (csTalkChar talkChar in _talkChars)
		{
			talkChar.clear();
		}
		_typeEffect.Restart();
	}

	/// <summary>
	/// The row's text in the text window at its font size, typed out (an effect writer) or shown
	/// at once; the same text again is left as it is. The frame's art and the speaker's name plate
	/// are not drawn headless.
	/// </summary>
	public void setText(string text, int size, int uImgNo, bool isChanged, int showImgCnt, csStory.ControllType controllType, csStory.PageType pageType, bool isEffectWriter, int uCharNo, csStory.FrameType frameType)
	{
		foreach (UILabel label in _typeEffect.GetComponentsInChildren<UILabel>(true))
		{
			label.fontSize = size;
		}
		if (!isChanged)
		{
			return;
		}
		_typeEffect.SetText(text, uImgNo);
		if (!isEffectWriter)
		{
			_typeEffect.Stop();
		}
	}

	public void setMessageSpeed(int speed)
	{
		_typeEffect.charsPerSecond = speed;
	}

	public bool isTypeEffectDone()
	{
		return _typeEffect.boolDon;
	}

	// Skipping: the text being typed is shown whole.
	public void checkTypeEffect()
	{
		if (!_typeEffect.boolDon)
		{
			_typeEffect.Stop();
		}
	}

	// The character the text's @fN@ code names (its image number) opens its mouth to that frame.
	private void evSetAnimationFrame(int uImgNo, float frame)
	{
		if (0 < uImgNo && uImgNo <= _talkChars.Count)
		{
			_talkChars[uImgNo - 1].setMouthFrame(frame);
		}
	}

	/// <summary>
	/// Whether the picture a WAIT_ control waits on still plays its frames: WAIT_IMGn the
	/// character n, WAIT_BGn, WAIT_EF_BGn, WAIT_EF_CGn and WAIT_EF_Fn that layer's slot n.
	/// </summary>
	public bool isAnimaationingSsSprite(csStory.ControllType type)
	{
		UITexture slot = slotOf(type, csStory.ControllType.WAIT_IMG1_AUTOPLAY, csStory.ControllType.WAIT_IMG7_AUTOPLAY, _img)
			?? slotOf(type, csStory.ControllType.WAIT_IMG1, csStory.ControllType.WAIT_IMG7, _img)
			?? slotOf(type, csStory.ControllType.WAIT_BG1_AUTOPLAY, csStory.ControllType.WAIT_BG2_AUTOPLAY, _bg)
			?? slotOf(type, csStory.ControllType.WAIT_BG1, csStory.ControllType.WAIT_BG2, _bg)
			?? slotOf(type, csStory.ControllType.WAIT_EF_BG1_AUTOPLAY, csStory.ControllType.WAIT_EF_BG2_AUTOPLAY, _efBg)
			?? slotOf(type, csStory.ControllType.WAIT_EF_BG1, csStory.ControllType.WAIT_EF_BG2, _efBg)
			?? slotOf(type, csStory.ControllType.WAIT_EF_CG1_AUTOPLAY, csStory.ControllType.WAIT_EF_CG4_AUTOPLAY, _efCg)
			?? slotOf(type, csStory.ControllType.WAIT_EF_CG1, csStory.ControllType.WAIT_EF_CG4, _efCg)
			?? slotOf(type, csStory.ControllType.WAIT_EF_F1_AUTOPLAY, csStory.ControllType.WAIT_EF_F3_AUTOPLAY, _efFront)
			?? slotOf(type, csStory.ControllType.WAIT_EF_F1, csStory.ControllType.WAIT_EF_F3, _efFront);
		return slot != null && _animating.Contains(slot);
	}

	private static UITexture slotOf(csStory.ControllType type, csStory.ControllType first, csStory.ControllType last, UITexture[] layer)
	{
		return first <= type && type <= last ? layer[type - first] : null;
	}
}
