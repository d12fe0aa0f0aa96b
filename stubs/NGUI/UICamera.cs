// Stand-in for NGUI (UICamera, UIEventListener): input events are delivered to objects by name, as NGUI sends them; no raycasts.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum EventType
    {
        UI_3D,
    }

    /// <summary>A pointer: where it is (screen pixels) and the object it is over.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public GameObject current;
    }

    public EventType eventType = EventType.UI_3D;
    public LayerMask eventReceiverMask = -1;
    public bool allowMultiTouch = true;
    public float touchClickThreshold = 40f;

    /// <summary>The pointer of the event being delivered.</summary>
    public static MouseOrTouch currentTouch;

    /// <summary>Receives the events of touches that hit no widget.</summary>
    public static GameObject fallThrough;

    /// <summary>Screen position of the last touch or click.</summary>
    public static Vector2 lastTouchPosition = Vector2.zero;

    static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

    /// <summary>The pointer with this id, made on first use.</summary>
    public static MouseOrTouch GetTouch(int id)
    {
        MouseOrTouch touch;
        if (!mTouches.TryGetValue(id, out touch))
        {
            touch = new MouseOrTouch();
            mTouches.Add(id, touch);
        }
        return touch;
    }

    static bool mNotifying;

    /// <summary>
    /// Sends the event funcName (OnClick, OnPress, OnDrag, OnSelect, OnSubmit...) with obj to the
    /// MonoBehaviours of go, as SendMessage does. A null go stands for a touch that hit no widget:
    /// the event goes to fallThrough. Events sent from inside a handler are dropped, as in NGUI.
    /// With no touch being processed, currentTouch is the mouse (id -1) for the time of the call.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (mNotifying) return;
        if (go == null) go = fallThrough;
        if (go == null || !go.activeInHierarchy) return;
        mNotifying = true;
        bool mouse = currentTouch == null;
        if (mouse)
        {
            // Sent without a touch being processed: the event comes from the mouse, over go.
            currentTouch = GetTouch(-1);
            currentTouch.current = go;
        }
        try
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
        finally
        {
            if (mouse) currentTouch = null;
            mNotifying = false;
        }
    }
}

/// <summary>Hands the events its object receives to the delegates set on it.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onSubmit;
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnSubmit()
    {
        if (onSubmit != null) onSubmit(gameObject);
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null) onDrag(gameObject, delta);
    }

    /// <summary>The listener of go, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
