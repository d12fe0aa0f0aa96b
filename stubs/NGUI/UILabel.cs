// Stand-in for NGUI (UILabel, UIFont): labels hold their text and measure it with fixed glyph widths, nothing draws.
using System.Text.RegularExpressions;
using UnityEngine;

public class UIFont : MonoBehaviour
{
    [SerializeField] UIFont mReplacement;
    [SerializeField] int mDynamicFontSize = 16;

    /// <summary>A font used in place of this one (for other languages); a font never replaces itself.</summary>
    public UIFont replacement
    {
        get { return mReplacement; }
        set
        {
            UIFont rep = value;
            if (rep == this) rep = null;
            if (rep != null && rep.mReplacement == this) rep.mReplacement = null;
            mReplacement = rep;
        }
    }

    public int defaultSize
    {
        get { return mReplacement != null ? mReplacement.defaultSize : mDynamicFontSize; }
    }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    public enum Overflow
    {
        ShrinkContent,
        ResizeFreely,
        ResizeHeight,
    }

    public enum Crispness
    {
        Always,
    }

    public Crispness keepCrispWhenShrunk = Crispness.Always;

    [SerializeField] UIFont mFont;
    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] FontStyle mFontStyle = FontStyle.Normal;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] bool mMultiline = true;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] int mSpacingX;
    [SerializeField] int mSpacingY;
    [SerializeField] bool mEncoding = true;
    [SerializeField] NGUIText.SymbolStyle mSymbols = NGUIText.SymbolStyle.Normal;
    Vector2 mPrintedSize;
    // Text and font size are measured at once; other changes (size, overflow, spacing...) when the
    // size is next read or at the next frame, so they can be set in any order.
    bool mShouldBeProcessed = true;

    // Colour and style codes: [rrggbb], [rrggbbaa], [aa], [-], [b] [i] [u] [s] [c] [sub] [sup] [url=...] and their closers.
    static readonly Regex Symbols = new Regex(@"\[(?:[0-9a-fA-F]{8}|[0-9a-fA-F]{6}|[0-9a-fA-F]{2}|-|/?[biusc]|/?sub|/?sup|url=[^\]]*|/url)\]");

    public string text
    {
        get { return mText; }
        set
        {
            string s = value ?? "";
            if (s == mText) return;
            mText = s;
            ProcessText();
        }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set { mFont = value; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            int size = Mathf.Clamp(value, 0, 256);
            if (size == mFontSize) return;
            mFontSize = size;
            ProcessText();
        }
    }

    public FontStyle fontStyle
    {
        get { return mFontStyle; }
        set { mFontStyle = value; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    /// <summary>False keeps the text on one line.</summary>
    public bool multiLine
    {
        get { return mMultiline; }
        set
        {
            if (mMultiline == value) return;
            mMultiline = value;
            mShouldBeProcessed = true;
        }
    }

    /// <summary>ResizeFreely sizes the widget to the text; ResizeHeight wraps at the width and sets the height.</summary>
    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            if (mOverflow == value) return;
            mOverflow = value;
            mShouldBeProcessed = true;
        }
    }

    public int spacingX
    {
        get { return mSpacingX; }
        set
        {
            if (mSpacingX == value) return;
            mSpacingX = value;
            mShouldBeProcessed = true;
        }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set
        {
            if (mSpacingY == value) return;
            mSpacingY = value;
            mShouldBeProcessed = true;
        }
    }

    /// <summary>When true, colour and style codes in the text take no room.</summary>
    public bool supportEncoding
    {
        get { return mEncoding; }
        set
        {
            if (mEncoding == value) return;
            mEncoding = value;
            mShouldBeProcessed = true;
        }
    }

    public NGUIText.SymbolStyle symbolStyle
    {
        get { return mSymbols; }
        set { mSymbols = value; }
    }

    /// <summary>Size of the text as printed, in pixels.</summary>
    public Vector2 printedSize
    {
        get
        {
            if (mShouldBeProcessed) ProcessText();
            return mPrintedSize;
        }
    }

    public override Vector2 localSize
    {
        get
        {
            if (mShouldBeProcessed) ProcessText();
            return base.localSize;
        }
    }

    protected override void OnSizeChanged()
    {
        base.OnSizeChanged();
        mShouldBeProcessed = true;
    }

    protected override void OnUpdate()
    {
        if (mShouldBeProcessed) ProcessText();
    }

    /// <summary>Rounds the position, resets the scale, and grows the widget to fit its text.</summary>
    public override void MakePixelPerfect()
    {
        Transform t = cachedTransform;
        Vector3 pos = t.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        pos.z = Mathf.Round(pos.z);
        t.localPosition = pos;
        t.localScale = Vector3.one;
        if (mOverflow == Overflow.ResizeFreely)
        {
            ProcessText();
            return;
        }
        bool wrap = mOverflow == Overflow.ResizeHeight;
        Vector2 size = Measure(wrap ? width : -1);
        SetDimensions(wrap ? width : Mathf.Max(width, Mathf.RoundToInt(size.x)), Mathf.Max(height, Mathf.RoundToInt(size.y)));
    }

    void ProcessText()
    {
        mShouldBeProcessed = false;
        bool wrap = mOverflow != Overflow.ResizeFreely && mMultiline;
        mPrintedSize = Measure(wrap ? width : -1);
        if (mOverflow == Overflow.ResizeFreely)
            SetDimensions(Mathf.RoundToInt(mPrintedSize.x), Mathf.RoundToInt(mPrintedSize.y));
        else if (mOverflow == Overflow.ResizeHeight)
            SetDimensions(width, Mathf.RoundToInt(mPrintedSize.y));
    }

    /// <summary>
    /// Printed size of the text, wrapped at wrapWidth when it is not negative. The font's glyphs are
    /// not available, so glyph widths are chosen: half the font size for ASCII characters and the
    /// full font size for others (CJK), plus spacingX; lines are fontSize high with spacingY between.
    /// </summary>
    Vector2 Measure(int wrapWidth)
    {
        string s = mEncoding ? Symbols.Replace(mText, "") : mText;
        if (s.Length == 0) return Vector2.zero;
        if (!mMultiline) s = s.Replace("\n", "");
        float maxWidth = 0f;
        int lines = 0;
        foreach (string paragraph in s.Split('\n'))
        {
            float lineWidth = 0f;
            ++lines;
            foreach (char c in paragraph)
            {
                float advance = (c < 0x80 ? mFontSize * 0.5f : mFontSize) + mSpacingX;
                if (wrapWidth >= 0 && lineWidth > 0f && lineWidth + advance > wrapWidth)
                {
                    maxWidth = Mathf.Max(maxWidth, lineWidth);
                    lineWidth = 0f;
                    ++lines;
                }
                lineWidth += advance;
            }
            maxWidth = Mathf.Max(maxWidth, lineWidth);
        }
        return new Vector2(maxWidth, lines * mFontSize + (lines - 1) * mSpacingY);
    }
}
