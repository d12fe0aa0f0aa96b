// Stand-in for NGUI (UIPanel, UIRoot, UIAnchor): panels hold depth, alpha and clipping; the root scales the UI; nothing draws.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    /// <summary>Clip rectangle as (centre x, centre y, width, height) in the panel's space.</summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    /// <summary>How far the clip rectangle has been moved from baseClipRegion (by scrolling).</summary>
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    /// <summary>The clip rectangle moved by clipOffset; without clipping, the whole screen in UI units.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping != UIDrawCall.Clipping.None)
                return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
            Vector2 size = new Vector2(Screen.width, Screen.height);
            UIRoot root = NGUITools.FindInParents<UIRoot>(cachedTransform);
            if (root != null) size *= root.GetPixelSizeAdjustment(Screen.height);
            return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
        }
    }

    /// <summary>Offset that brings the rectangle min..max (panel space) inside the clip rectangle.</summary>
    internal Vector2 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        Vector2 minArea = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f);
        Vector2 maxArea = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
        if (mClipping == UIDrawCall.Clipping.SoftClip)
        {
            minArea += mClipSoftness;
            maxArea -= mClipSoftness;
        }
        float contentX = max.x - min.x, contentY = max.y - min.y;
        float areaX = maxArea.x - minArea.x, areaY = maxArea.y - minArea.y;
        if (contentX > areaX)
        {
            float diff = contentX - areaX;
            minArea.x -= diff;
            maxArea.x += diff;
        }
        if (contentY > areaY)
        {
            float diff = contentY - areaY;
            minArea.y -= diff;
            maxArea.y += diff;
        }
        Vector2 offset = Vector2.zero;
        if (min.x < minArea.x) offset.x += minArea.x - min.x;
        if (max.x > maxArea.x) offset.x -= max.x - maxArea.x;
        if (min.y < minArea.y) offset.y += minArea.y - min.y;
        if (max.y > maxArea.y) offset.y -= max.y - maxArea.y;
        return offset;
    }
}

public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// PixelPerfect keeps one unit per screen pixel; FixedSize keeps the UI manualHeight units high
    /// at any resolution. Constrained is NGUI 3.7's name for FixedSize; this NGUI has both names.
    /// </summary>
    public enum Scaling
    {
        PixelPerfect,
        FixedSize,
        Constrained = FixedSize,
    }

    /// <summary>The enabled roots, oldest first.</summary>
    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int manualHeight = 720;

    /// <summary>Height of the screen in UI units.</summary>
    internal int activeHeight
    {
        get { return scalingStyle == Scaling.FixedSize ? Mathf.Max(2, manualHeight) : Mathf.Max(2, Screen.height); }
    }

    /// <summary>UI units per screen pixel, for a screen height in pixels.</summary>
    internal float GetPixelSizeAdjustment(int height)
    {
        height = Mathf.Max(2, height);
        return (float)activeHeight / height;
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Start()
    {
        UpdateScale();
    }

    /// <summary>The orthographic UI camera spans 2 world units; the root scales activeHeight units onto them.</summary>
    void Update()
    {
        UpdateScale();
    }

    void UpdateScale()
    {
        float size = 2f / activeHeight;
        transform.localScale = new Vector3(size, size, size);
    }
}

/// <summary>Moves its object to a side of the screen once, then switches itself off.</summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        TopLeft,
        Center,
    }

    public Side side = Side.Center;

    void Update()
    {
        Transform t = transform;
        UIRoot root = NGUITools.FindInParents<UIRoot>(t);
        float h = root != null ? root.activeHeight : Screen.height;
        float w = Screen.height > 0 ? h * Screen.width / Screen.height : Screen.width;
        Vector3 point = side == Side.TopLeft ? new Vector3(-w * 0.5f, h * 0.5f, 0f) : Vector3.zero;
        if (root != null) point = root.transform.TransformPoint(point);
        if (t.parent != null) point = t.parent.InverseTransformPoint(point);
        Vector3 pos = t.localPosition;
        pos.x = Mathf.Round(point.x);
        pos.y = Mathf.Round(point.y);
        t.localPosition = pos;
        enabled = false;
    }
}
