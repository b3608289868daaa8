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
}

public class UITexture : UIWidget
{
    public Texture mainTexture;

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
