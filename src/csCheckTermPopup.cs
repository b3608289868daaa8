using UnityEngine;

/// <summary>
/// The terms of use, shown before the first play: its link opens the terms page; closing it
/// (agreeing) tells evClosedPopup.
/// </summary>
public class csCheckTermPopup : csPopupComponentBase
{
	public delegate void ClosedPopup();

	public ClosedPopup evClosedPopup;

	public static csCheckTermPopup createFromFrefab()
	{
		return (csCheckTermPopup)getComponentFromPrefab("Prefabs/TopPage/CheckTermPopup", C.MAINROOT(), 100);
	}

	public void OnTerms()
	{
		csWebView.ShowTerms();
	}

	public void OnClose()
	{
		if (evClosedPopup != null)
			evClosedPopup();
		OnBack();
	}
}
