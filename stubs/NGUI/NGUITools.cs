// Stand-in for NGUI (NGUITools, NGUIText, RealTime, UIDrawCall): helpers and shared enums, drawing nothing.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A new child object under parent, at its origin with unit scale and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>Adds (or reuses) a trigger BoxCollider sized to the widgets of go and its children.</summary>
    public static void AddWidgetCollider(GameObject go)
    {
        if (go == null) return;
        Collider col = go.GetComponent<Collider>();
        BoxCollider box = col as BoxCollider;
        if (box == null)
        {
            if (col != null) Object.DestroyImmediate(col);
            box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            UIWidget widget = go.GetComponent<UIWidget>();
            if (widget != null) widget.autoResizeBoxCollider = true;
        }
        UpdateWidgetCollider(box);
    }

    /// <summary>Sizes box to the widget on its object, or else to the widgets under it.</summary>
    internal static void UpdateWidgetCollider(BoxCollider box)
    {
        Vector3 min, max;
        UIWidget w = box.GetComponent<UIWidget>();
        if (w != null)
        {
            Vector4 r = w.LocalRect();
            min = new Vector3(r.x, r.y, 0f);
            max = new Vector3(r.z, r.w, 0f);
        }
        else if (!CalculateRelativeWidgetBounds(box.transform, box.transform, out min, out max))
            min = max = Vector3.zero;
        box.center = (min + max) * 0.5f;
        box.size = new Vector3(max.x - min.x, max.y - min.y, 0f);
    }

    /// <summary>Corners of the active widgets under content, in the local space of relativeTo.</summary>
    internal static bool CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, out Vector3 min, out Vector3 max)
    {
        min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        bool any = false;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            Vector4 r = w.LocalRect();
            Transform wt = w.cachedTransform;
            for (int i = 0; i < 4; ++i)
            {
                Vector3 c = new Vector3(i < 2 ? r.x : r.z, (i & 1) == 0 ? r.y : r.w, 0f);
                Vector3 p = relativeTo.InverseTransformPoint(wt.TransformPoint(c));
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            any = true;
        }
        return any;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        return FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.gameObject.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    /// <summary>Tells the widgets under go that their parent changed.</summary>
    public static void MarkParentAsChanged(GameObject go)
    {
        // Nothing to refresh: widgets here cache no panel or root, they look them up when asked.
    }
}

public static class NGUIText
{
    public enum SymbolStyle
    {
        Normal,
        Colored,
    }
}

/// <summary>Frame time that ignores Time.timeScale.</summary>
public class RealTime : MonoBehaviour
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        SoftClip,
    }
}
