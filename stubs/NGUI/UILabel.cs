// Plain stand-in for NGUI: UILabel (text widget) and the NGUIText settings it prints with. Nothing is
// drawn; the text and its settings are kept, and the printed size is worked out plainly: each visible
// character is fontSize wide, each line fontSize high (plus spacingY), lines wrap at the widget's width
// unless the label resizes freely.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] int mSpacingY;

    /// <summary>The font the label prints with: one blank font (see UnityEngine.Font).</summary>
    static readonly Font s_Font = new Font { name = "font" };
    public Object ambigiousFont { get { return s_Font; } }
    public Font trueTypeFont { get { return s_Font; } }

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; ProcessText(); }
    }
    public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(value, 1); ProcessText(); } }
    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; ProcessText(); } }
    public int spacingY { get { return mSpacingY; } set { mSpacingY = value; ProcessText(); } }

    /// <summary>The size the text takes when printed (see the file's comment).</summary>
    public Vector2 printedSize
    {
        get
        {
            bool wrap = mOverflow != Overflow.ResizeFreely;
            int perLine = Mathf.Max(1, mWidth / mFontSize);
            int lines = 0, longest = 0;
            foreach (string line in StripSymbols(mText).Split('\n'))
            {
                int n = line.TrimEnd('\r').Length;
                int rows = wrap && n > perLine ? (n + perLine - 1) / perLine : 1;
                lines += rows;
                longest = Mathf.Max(longest, rows > 1 ? perLine : n);
            }
            float w = longest * mFontSize;
            float h = mText.Length == 0 ? 0 : lines * mFontSize + (lines - 1) * mSpacingY;
            return new Vector2(w, h);
        }
    }

    /// <summary>Lays the text out again; a resizing label takes its printed size.</summary>
    public void ProcessText()
    {
        if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
        Vector2 size = printedSize;
        if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.Max(2, Mathf.CeilToInt(size.x));
        mHeight = Mathf.Max(2, Mathf.CeilToInt(size.y));
    }

    public override void MakePixelPerfect() { ProcessText(); }

    // NGUI's markup: [rrggbb] colours, [-] and [b]/[i]/[u]/[s]/[sub]/[sup]/[url=..] tags are not printed.
    static string StripSymbols(string s)
    {
        if (s.IndexOf('[') < 0) return s;
        StringBuilder sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length; i++)
        {
            int close = s[i] == '[' ? s.IndexOf(']', i) : -1;
            if (close > i && IsTag(s.Substring(i + 1, close - i - 1))) { i = close; continue; }
            sb.Append(s[i]);
        }
        return sb.ToString();
    }

    static readonly HashSet<string> s_Tags = new HashSet<string> { "-", "b", "/b", "i", "/i", "u", "/u", "s", "/s", "sub", "/sub", "sup", "/sup", "/url", "c", "/c" };

    static bool IsTag(string t)
    {
        if (s_Tags.Contains(t) || t.StartsWith("url=")) return true;
        if (t.Length != 6 && t.Length != 8) return false;
        foreach (char c in t) if (!System.Uri.IsHexDigit(c)) return false;
        return true;
    }
}

/// <summary>The settings of the last text NGUI printed.</summary>
public static class NGUIText
{
    public static int finalSize = 16;
    public static FontStyle fontStyle = FontStyle.Normal;
}
