using System.Collections;
using UnityEngine;

/// <summary>
/// The pillar of light a true doubt raises (Prefabs/Story/Animation/DoubtLightOrb): it plays for
/// its length, tells its end and goes.
/// </summary>
public class csDoubtLightOrbAnimation : MonoBehaviour
{
	public delegate void LightOrbAnimationEnd();
	public event LightOrbAnimationEnd evLightOrbAnimationEnd;

	private const float kANIMATION_TIME = 1f;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(kANIMATION_TIME);
		if (evLightOrbAnimationEnd != null)
		{
			evLightOrbAnimationEnd();
		}
		Destroy(gameObject);
	}
}
