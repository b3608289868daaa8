using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A doubt's animation (Prefabs/Story/Animation/[Dammy/]DoubtType): the doubting character with
/// its eyes and mouth, played for its length. Its clip may start the light orb on the way
/// (evAnimStartOrb); the end is told to the doubt phase, which then destroys it.
/// </summary>
public class csDoubtAnimation : MonoBehaviour
{
	public delegate void DoubtStartOrb();
	public event DoubtStartOrb evDoubtStartOrb;

	public delegate void DoubtAnimationEnd();
	public event DoubtAnimationEnd evAnimationEnd;

	private const float kANIMATION_TIME = 1.5f;

	[SerializeField] private UITexture _texChar;
	[SerializeField] private UITexture _texEye;
	[SerializeField] private UITexture _texMouth;

	// A character's eyes or mouth start on their first frame; none leaves them empty.
	public void SetEyeAnimation(List<Texture> frames)
	{
		_texEye.mainTexture = frames == null ? null : frames[0];
	}

	public void SetMouthAnimation(List<Texture> frames)
	{
		_texMouth.mainTexture = frames == null ? null : frames[0];
	}

	public void SetChar(csTalkChar talkChar)
	{
		_texChar.mainTexture = talkChar == null ? null : talkChar.Body.mainTexture;
	}

	IEnumerator Start()
	{
		Animation anim = GetComponent<Animation>();
		if (anim != null)
		{
			anim.Play();
		}
		yield return new WaitForSeconds(kANIMATION_TIME);
		if (evAnimationEnd != null)
		{
			evAnimationEnd();
		}
	}

	public void evAnimStartOrb()
	{
		if (evDoubtStartOrb != null)
		{
			evDoubtStartOrb();
		}
	}

	public void DestoryObjs()
	{
		Destroy(gameObject);
	}
}
