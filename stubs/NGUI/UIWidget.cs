// Stand-in for NGUI (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UIAtlas, UISpriteData): widgets hold their values, nothing draws.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    Transform mTrans;
    [SerializeField] Transform mAnchorTarget;
    [SerializeField] int mAnchorLeft, mAnchorBottom, mAnchorRight, mAnchorTop;

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null) mTrans = transform;
            return mTrans;
        }
    }

    public abstract float alpha { get; set; }

    /// <summary>
    /// Anchors the edges to go: each edge sits at the given offset from the target's bottom-left
    /// corner (its position when the target is no widget), kept up to date every frame.
    /// </summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        mAnchorTarget = go != null ? go.transform : null;
        mAnchorLeft = left;
        mAnchorBottom = bottom;
        mAnchorRight = right;
        mAnchorTop = top;
        UpdateAnchors();
    }

    protected void Update()
    {
        UpdateAnchors();
        OnUpdate();
    }

    protected virtual void OnUpdate() { }

    void UpdateAnchors()
    {
        if (mAnchorTarget == null) return;
        Vector3 point = mAnchorTarget.position;
        UIWidget targetWidget = mAnchorTarget.GetComponent<UIWidget>();
        if (targetWidget != null)
        {
            Vector4 r = targetWidget.LocalRect();
            point = mAnchorTarget.TransformPoint(new Vector3(r.x, r.y, 0f));
        }
        Transform parent = cachedTransform.parent;
        if (parent != null) point = parent.InverseTransformPoint(point);
        OnAnchor(point.x + mAnchorLeft, point.y + mAnchorBottom, point.x + mAnchorRight, point.y + mAnchorTop);
    }

    /// <summary>Places the rect between the given edges, in its parent's space.</summary>
    protected virtual void OnAnchor(float left, float bottom, float right, float top) { }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    /// <summary>When set, a BoxCollider on the object follows the widget's size.</summary>
    public bool autoResizeBoxCollider;

    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] int mDepth;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            mColor = c;
        }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>Changing the pivot moves the transform so the widget stays where it was.</summary>
    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot == value) return;
            Transform t = cachedTransform;
            Vector4 r = LocalRect();
            Vector3 before = t.TransformPoint(new Vector3(r.x, r.y, 0f));
            mPivot = value;
            r = LocalRect();
            Vector3 after = t.TransformPoint(new Vector3(r.x, r.y, 0f));
            float z = t.localPosition.z;
            Vector3 pos = t.position;
            pos.x += before.x - after.x;
            pos.y += before.y - after.y;
            t.position = pos;
            pos = t.localPosition;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            pos.z = z;
            t.localPosition = pos;
            ResizeCollider();
        }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            int w = Mathf.Max(0, value);
            if (w == mWidth) return;
            mWidth = w;
            OnSizeChanged();
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            int h = Mathf.Max(0, value);
            if (h == mHeight) return;
            mHeight = h;
            OnSizeChanged();
        }
    }

    public virtual Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    /// <summary>Rounds the position to whole units and resets the scale to one.</summary>
    public virtual void MakePixelPerfect()
    {
        Transform t = cachedTransform;
        Vector3 pos = t.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        pos.z = Mathf.Round(pos.z);
        t.localPosition = pos;
        Vector3 ls = t.localScale;
        t.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
    }

    protected virtual void OnSizeChanged()
    {
        ResizeCollider();
    }

    /// <summary>Sets the size without the OnSizeChanged reaction (used by widgets that size themselves).</summary>
    protected void SetDimensions(int w, int h)
    {
        mWidth = Mathf.Max(0, w);
        mHeight = Mathf.Max(0, h);
        ResizeCollider();
    }

    void Start()
    {
        ResizeCollider();
    }

    void ResizeCollider()
    {
        if (!autoResizeBoxCollider) return;
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null) NGUITools.UpdateWidgetCollider(box);
    }

    protected override void OnAnchor(float left, float bottom, float right, float top)
    {
        width = Mathf.RoundToInt(right - left);
        height = Mathf.RoundToInt(top - bottom);
        Vector2 offset = PivotOffset(mPivot);
        Transform t = cachedTransform;
        Vector3 pos = t.localPosition;
        pos.x = left + offset.x * mWidth;
        pos.y = bottom + offset.y * mHeight;
        t.localPosition = pos;
    }

    /// <summary>The widget's rectangle in its own space: (left, bottom, right, top).</summary>
    internal Vector4 LocalRect()
    {
        Vector2 offset = PivotOffset(mPivot);
        float x0 = -offset.x * mWidth;
        float y0 = -offset.y * mHeight;
        return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
    }

    /// <summary>Where the pivot sits in the rectangle: 0 left/bottom, 0.5 centre, 1 right/top.</summary>
    internal static Vector2 PivotOffset(Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == Pivot.Top || pv == Pivot.Center || pv == Pivot.Bottom) v.x = 0.5f;
        else if (pv == Pivot.TopRight || pv == Pivot.Right || pv == Pivot.BottomRight) v.x = 1f;
        if (pv == Pivot.Left || pv == Pivot.Center || pv == Pivot.Right) v.y = 0.5f;
        else if (pv == Pivot.TopLeft || pv == Pivot.Top || pv == Pivot.TopRight) v.y = 1f;
        return v;
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
    }

    public enum FillDirection
    {
        Horizontal,
        Vertical,
        Radial90,
        Radial180,
        Radial360,
    }

    [SerializeField] Type mType = Type.Simple;
    [SerializeField] FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] float mFillAmount = 1f;

    public Type type
    {
        get { return mType; }
        set { mType = value; }
    }

    public FillDirection fillDirection
    {
        get { return mFillDirection; }
        set { mFillDirection = value; }
    }

    /// <summary>How much of a Filled sprite shows, 0 to 1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    /// <summary>Sizes the widget to w x h pixels, rounded up to even numbers.</summary>
    protected void SetPixelSize(int w, int h)
    {
        if ((w & 1) == 1) ++w;
        if ((h & 1) == 1) ++h;
        width = w;
        height = h;
    }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    /// <summary>Setting an atlas on a sprite with no name picks the atlas's first sprite.</summary>
    public UIAtlas atlas
    {
        get { return mAtlas; }
        set
        {
            if (mAtlas == value) return;
            mAtlas = value;
            if (string.IsNullOrEmpty(mSpriteName) && mAtlas != null && mAtlas.spriteList.Count > 0)
                mSpriteName = mAtlas.spriteList[0].name;
        }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    /// <summary>True when the atlas holds a sprite of this name.</summary>
    public bool isValid { get { return GetAtlasSprite() != null; } }

    UISpriteData GetAtlasSprite()
    {
        if (mAtlas == null || string.IsNullOrEmpty(mSpriteName)) return null;
        return mAtlas.GetSprite(mSpriteName);
    }

    /// <summary>Gives the widget the sprite's own size (with padding), except for tiled sprites.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (type == Type.Tiled) return;
        UISpriteData sp = GetAtlasSprite();
        if (sp == null) return;
        SetPixelSize(sp.width + sp.paddingLeft + sp.paddingRight, sp.height + sp.paddingTop + sp.paddingBottom);
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;
    [SerializeField] Shader mShader;

    /// <summary>The texture set here, else the material's.</summary>
    public Texture mainTexture
    {
        get
        {
            if (mTexture != null) return mTexture;
            if (mMat != null) return mMat.mainTexture;
            return null;
        }
        set { mTexture = value; }
    }

    public Material material
    {
        get { return mMat; }
        set { mMat = value; }
    }

    /// <summary>The shader set here, else the material's.</summary>
    public Shader shader
    {
        get
        {
            if (mShader != null) return mShader;
            if (mMat != null) return mMat.shader;
            return null;
        }
        set { mShader = value; }
    }

    /// <summary>Gives the widget the texture's size, except for tiled textures.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (type == Type.Tiled) return;
        Texture tex = mainTexture;
        if (tex == null) return;
        SetPixelSize(tex.width, tex.height);
    }
}

/// <summary>One sprite of an atlas: its size and the transparent padding around it, in pixels.</summary>
[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
    public int paddingLeft;
    public int paddingRight;
    public int paddingTop;
    public int paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
    [SerializeField] Material mMaterial;

    /// <summary>The sprites the atlas holds, looked up by name.</summary>
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public Material spriteMaterial
    {
        get { return mMaterial; }
        set { mMaterial = value; }
    }

    /// <summary>The sprite of that name, or null.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (UISpriteData s in spriteList)
            if (s != null && s.name == name) return s;
        return null;
    }
}
