using UnityEngine;

/// <summary>
/// Draws into a texture's pixels between Begin and End; End writes them back.
/// </summary>
public class DrawTexture2D
{
	private Texture2D _texture;
	private Color[] _pixels;

	public void Begin(Texture2D texture)
	{
		_texture = texture;
		_pixels = texture.GetPixels();
	}

	public void Clear(Color color)
	{
		for (int i = 0; i < _pixels.Length; i++)
			_pixels[i] = color;
	}

	/// <summary>
	/// A straight line from (x0, y0) to (x1, y1), both ends included; points off the texture are skipped.
	/// </summary>
	public void DrawLine(int x0, int y0, int x1, int y1, Color color)
	{
		int dx = System.Math.Abs(x1 - x0);
		int dy = -System.Math.Abs(y1 - y0);
		int sx = x0 < x1 ? 1 : -1;
		int sy = y0 < y1 ? 1 : -1;
		int err = dx + dy;
		while (true)
		{
			SetPixel(x0, y0, color);
			if (x0 == x1 && y0 == y1)
				break;
			int e2 = 2 * err;
			if (e2 >= dy)
			{
				err += dy;
				x0 += sx;
			}
			if (e2 <= dx)
			{
				err += dx;
				y0 += sy;
			}
		}
	}

	public void End()
	{
		_texture.SetPixels(_pixels);
		_texture.Apply();
	}

	private void SetPixel(int x, int y, Color color)
	{
		if (x >= 0 && x < _texture.width && y >= 0 && y < _texture.height)
			_pixels[y * _texture.width + x] = color;
	}
}
