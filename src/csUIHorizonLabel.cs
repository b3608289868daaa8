using UnityEngine;

/// <summary>
/// The text window's label written across, line after line.
/// </summary>
public class csUIHorizonLabel : MonoBehaviour
{
	[SerializeField] private UILabel _label;

	public string text
	{
		get { return _label.text; }
		set { _label.text = value; }
	}
}
