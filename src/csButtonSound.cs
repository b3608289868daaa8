using UnityEngine;

/// <summary>
/// The tap sound of a button: played on each tap while the component is enabled, so a button is made
/// silent by disabling it.
/// </summary>
public class csButtonSound : MonoBehaviour
{
	void OnClick()
	{
		if (enabled)
			Debug.Log("SE button " + name);
	}
}
