// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture, UIInput, UIButton): plain components holding their values.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public int fontSize = 16;
    public int spacingX;
    public int spacingY;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public float fillAmount = 1f;

    /// <summary>Sizes the widget to its sprite; sprites have no size headless.</summary>
    public void MakePixelPerfect() { }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Shader shader;

    /// <summary>Sizes the widget to its texture.</summary>
    public void MakePixelPerfect()
    {
        if (mainTexture != null)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
    }
}

public class UIInput : MonoBehaviour
{
    /// <summary>The text typed in.</summary>
    public string value = string.Empty;
    public UILabel label;
    public Color activeTextColor = Color.white;
}

/// <summary>A tappable button; disabled, it takes no taps.</summary>
public class UIButton : UIWidgetContainer
{
}
