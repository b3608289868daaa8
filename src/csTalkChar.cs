using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character on the story screen (an image slot, IMG_n): its picture and, over it, its mouth,
/// whose frame the text's @fN@ codes pick. Its parent is the stage position it stands at.
/// </summary>
public class csTalkChar : MonoBehaviour
{
	[SerializeField] private UITexture _texBody;
	[SerializeField] private UITexture _texMouth;
	private List<Texture> _mouthFrames;

	public UITexture Body
	{
		get { return _texBody; }
	}

	public void setData(Texture body, Texture mouth, List<Texture> mouthFrames)
	{
		_texBody.mainTexture = body;
		_texMouth.mainTexture = mouth;
		_mouthFrames = mouthFrames;
		gameObject.SetActive(true);
	}

	public void clear()
	{
		_texBody.mainTexture = null;
		_texMouth.mainTexture = null;
		_mouthFrames = null;
		gameObject.SetActive(false);
	}

	// Frame 1 is the mouth's first picture; a frame the mouth does not have leaves it as it is.
	public void setMouthFrame(float frame)
	{
		int index = (int)frame - 1;
		if (_mouthFrames != null && 0 <= index && index < _mouthFrames.Count)
		{
			_texMouth.mainTexture = _mouthFrames[index];
		}
	}
}
