// Stand-in for NGUI (UIScrollView, UIDragScrollView): a clipped panel whose content is dragged and kept within the clip rectangle.
using UnityEngine;

/// <summary>Scrolls the widgets under its object (which holds a clipping UIPanel) by moving the object and the clip offset together.</summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
    }

    public enum DragEffect
    {
        MomentumAndSpring,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    /// <summary>When set, content that fits inside the clip rectangle cannot be dragged.</summary>
    public bool disableDragIfFits;
    public OnDragNotification onDragFinished;

    UIPanel mPanel;
    bool mPressed;

    UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    bool horizontal { get { return movement == Movement.Horizontal; } }

    bool GetBounds(out Vector3 min, out Vector3 max)
    {
        return NGUITools.CalculateRelativeWidgetBounds(transform, transform, out min, out max);
    }

    /// <summary>True when the content reaches past the clip rectangle along the movement (or disableDragIfFits is off).</summary>
    bool shouldMove
    {
        get
        {
            if (!disableDragIfFits) return true;
            Vector3 min, max;
            if (panel == null || !GetBounds(out min, out max)) return false;
            Vector4 clip = panel.finalClipRegion;
            Vector2 soft = panel.clipping == UIDrawCall.Clipping.SoftClip ? panel.clipSoftness : Vector2.zero;
            if (horizontal)
                return min.x < clip.x - clip.z * 0.5f + soft.x || max.x > clip.x + clip.z * 0.5f - soft.x;
            return min.y < clip.y - clip.w * 0.5f + soft.y || max.y > clip.y + clip.w * 0.5f - soft.y;
        }
    }

    /// <summary>Scrolls back to the start: the top-left of the content at the top-left of the view.</summary>
    public void ResetPosition()
    {
        if (!gameObject.activeInHierarchy) return;
        SetDragAmount(0f, 0f, false);
    }

    /// <summary>
    /// Scrolls to a fraction of the scrollable range: x from left (0) to right (1), y from top (0)
    /// to bottom (1). Without updateScrollbars the object moves with the clip rectangle.
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel p = panel;
        Vector3 min, max;
        if (p == null || !GetBounds(out min, out max) || min.x == max.x || min.y == max.y) return;
        Vector4 clip = p.finalClipRegion;
        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;
        float left = min.x + hx, right = max.x - hx, bottom = min.y + hy, top = max.y - hy;
        if (p.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= p.clipSoftness.x;
            right += p.clipSoftness.x;
            bottom -= p.clipSoftness.y;
            top += p.clipSoftness.y;
        }
        float ox = Mathf.Lerp(left, right, x);
        float oy = Mathf.Lerp(top, bottom, y);
        if (!updateScrollbars)
        {
            Vector3 pos = transform.localPosition;
            if (horizontal) pos.x += clip.x - ox;
            else pos.y += clip.y - oy;
            transform.localPosition = pos;
        }
        if (horizontal) clip.x = ox;
        else clip.y = oy;
        Vector4 cr = p.baseClipRegion;
        p.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
    }

    /// <summary>A press starts a drag (if there is anything to scroll); the release springs the content back inside the view.</summary>
    internal void Press(bool pressed)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        if (pressed)
        {
            mPressed = shouldMove;
            return;
        }
        if (!mPressed) return;
        mPressed = false;
        if (dragEffect == DragEffect.MomentumAndSpring) RestrictWithinBounds();
        if (onDragFinished != null) onDragFinished();
    }

    /// <summary>Moves the content by a drag of delta screen pixels, along the movement only.</summary>
    internal void Drag(Vector2 delta)
    {
        if (!mPressed || !enabled) return;
        UIRoot root = NGUITools.FindInParents<UIRoot>(transform);
        Vector3 offset = horizontal ? new Vector3(delta.x, 0f, 0f) : new Vector3(0f, delta.y, 0f);
        if (root != null)
        {
            // Screen pixels to UI units, then into the space the object moves in.
            offset *= root.GetPixelSizeAdjustment(Screen.height);
            Transform parent = transform.parent;
            if (parent != null)
                offset = parent.InverseTransformPoint(root.transform.TransformPoint(offset)) - parent.InverseTransformPoint(root.transform.position);
        }
        MoveRelative(offset);
    }

    void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
    }

    void RestrictWithinBounds()
    {
        Vector3 min, max;
        if (panel == null || !GetBounds(out min, out max)) return;
        Vector2 constraint = panel.CalculateConstrainOffset(min, max);
        if (horizontal) constraint.y = 0f;
        else constraint.x = 0f;
        if (constraint.sqrMagnitude > 0.1f) MoveRelative(constraint);
    }
}

/// <summary>Passes the presses and drags its object receives to the scroll view above it.</summary>
public class UIDragScrollView : MonoBehaviour
{
    UIScrollView mScroll;

    UIScrollView scrollView
    {
        get
        {
            if (mScroll == null) mScroll = NGUITools.FindInParents<UIScrollView>(transform);
            return mScroll;
        }
    }

    void OnPress(bool pressed)
    {
        if (enabled && scrollView != null) scrollView.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && scrollView != null) scrollView.Drag(delta);
    }
}
