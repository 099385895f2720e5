// Stands in for NGUI's widgets (UIWidget, UILabel, UISprite): the values the scripts set, no drawing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f, 1f);
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
    int mNativeWidth = -1, mNativeHeight;

    /// <summary>No atlas here: a sprite's native size is the size the widget had at its first call.</summary>
    public void MakePixelPerfect()
    {
        if (mNativeWidth < 0) { mNativeWidth = width; mNativeHeight = height; }
        else SetDimensions(mNativeWidth, mNativeHeight);
    }
}
