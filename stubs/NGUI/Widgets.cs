// Stand-in for NGUI (Tasharen): the drawn widgets (UIRect, UIWidget, UILabel, UISprite, UITexture), UIAtlas, UIPanel and NGUIText.
// Nothing is drawn; each widget keeps the values it is given.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    protected Color mColor = Color.white;
    protected int mWidth = 100, mHeight = 100, mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public void SetDimensions(int w, int h) { width = w; height = h; }

    // Anchors the four edges to the target's edges with the given offsets (the target's pivot taken as its centre).
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        UIWidget target = go.GetComponent<UIWidget>();
        int tw = target != null ? target.width : 0, th = target != null ? target.height : 0;
        SetDimensions(tw + right - left, th + top - bottom);
        transform.position = go.transform.TransformPoint(new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, 0f));
    }

    /// <summary>
    /// Only the local position is rounded, and no subclass overrides this here, so a UISprite or
    /// UITexture keeps its size, while NGUI's resize themselves to their sprite or texture.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }

    string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize = 16;
    public bool applyGradient;
    public Color gradientTop = Color.white, gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public int spacingX, spacingY;

    // Without laid-out glyphs no character is under a point, so no link is found.
    public string GetUrlAtPosition(Vector3 worldPos) { return null; }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public UIAtlas atlas;
    public bool invert;
    float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UISpriteData
{
    public string name;
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;
}

public static class NGUIText
{
    // Removes NGUI markup: [rrggbb] / [-] colours, [b] [i] [u] [s] [sub] [sup] [url=..] and their closings.
    public static string StripSymbols(string text)
    {
        if (text == null) return null;
        StringBuilder sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; )
        {
            int n = text[i] == '[' ? SymbolLength(text, i) : 0;
            if (n > 0) { i += n; continue; }
            sb.Append(text[i++]);
        }
        return sb.ToString();
    }

    static int SymbolLength(string text, int i)
    {
        int end = text.IndexOf(']', i);
        if (end < 0) return 0;
        string s = text.Substring(i + 1, end - i - 1).ToLowerInvariant();
        switch (s)
        {
            case "-": case "b": case "i": case "u": case "s": case "c": case "sub": case "sup":
            case "/b": case "/i": case "/u": case "/s": case "/c": case "/sub": case "/sup": case "/url":
                return end - i + 1;
        }
        if (s.StartsWith("url=")) return end - i + 1;
        if (s.Length == 6 || s.Length == 8)
        {
            foreach (char ch in s) if (!Uri.IsHexDigit(ch)) return 0;
            return end - i + 1;
        }
        return 0;
    }
}
