/*
 * Draws a rule-of-thirds grid of two horizontal and two vertical lines into a new transparent
 * texture at 75% of the screen size, then shows it on a UITexture sized to the full screen. The
 * static count, shared by every instance, alternates the line colour: black first, then white.
 */
using UnityEngine;

public class csRuleOfThirds : MonoBehaviour {
	[SerializeField] private UITexture texture;

	private static int count = 0;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		var widTex = C.kSC_WIDTH * 0.75f;
		var heiTex = C.kSC_HEIGHT * 0.75f;

		var tex = new Texture2D((int)widTex, (int)heiTex);
		texture.mainTexture = tex;
		
		var drawer = new DrawTexture2D();
		drawer.Begin(tex);
		drawer.Clear(Color.clear);

		var color = (count % 2 != 0) ? Color.white : Color.black;
		for (int i=1; i < 3; i++)
		{
			drawer.DrawLine(0, (int)(heiTex / 3 * i), (int)widTex, (int)(heiTex / 3 * i), color);
		}
		for (int i=1; i < 3; i++)
		{
			drawer.DrawLine((int)(widTex / 3 * i), 0, (int)(widTex / 3 * i), (int)heiTex, color);
		}
		drawer.End();
		
		count++;

		texture.width  = (int)C.kSC_WIDTH;
		texture.height = (int)C.kSC_HEIGHT;
	}

	/// <summary>
	/// The texture made at Start goes with the grid.
	/// </summary>
	private void OnDestroy()
	{
		// Frees the texture created in Start.
		Destroy(texture.mainTexture);
	}
}
