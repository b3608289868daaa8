using UnityEngine;

/// <summary>
/// The text window's label written downward: one letter a line, so the label's lines are the
/// text's columns.
/// </summary>
public class csUIVerticalLabel : MonoBehaviour
{
	[SerializeField] private UILabel _label;
	private string _text = string.Empty;

	public string text
	{
		get { return _text; }
		set
		{
			_text = value ?? string.Empty;
			_label.text = string.Join("\n", _text.ToCharArray());
		}
	}
}
