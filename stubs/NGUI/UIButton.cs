// Stand-in for NGUI (UIWidgetContainer, UIButtonColor, UIButton, UIProgressBar, UISlider, UIInput): controls that react to the events UICamera delivers; nothing draws.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>Tints its target widget by state: normal, pressed or disabled.</summary>
public class UIButtonColor : UIWidgetContainer
{
    protected enum State
    {
        Normal,
        Pressed,
        Disabled,
    }

    public GameObject tweenTarget;
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    protected State mState = State.Normal;
    protected UIWidget mWidget;
    protected bool mInitDone;
    Color mDefaultColor = Color.white;

    /// <summary>The colour of the normal state, at first the target widget's own colour.</summary>
    public Color defaultColor
    {
        get
        {
            if (!mInitDone) OnInit();
            return mDefaultColor;
        }
        set
        {
            if (!mInitDone) OnInit();
            mDefaultColor = value;
            SetState(mState);
        }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
    }

    protected void OnEnable()
    {
        if (mInitDone) SetState(isEnabled ? State.Normal : State.Disabled);
    }

    protected void Start()
    {
        if (!mInitDone) OnInit();
        if (!isEnabled) SetState(State.Disabled);
    }

    protected void OnDisable()
    {
        if (mInitDone && tweenTarget != null) SetState(State.Normal);
    }

    protected void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        SetState(isPressed ? State.Pressed : State.Normal);
    }

    protected virtual void SetState(State state)
    {
        if (!mInitDone) OnInit();
        mState = state;
        if (mWidget == null) return;
        if (state == State.Pressed) mWidget.color = pressed;
        else if (state == State.Disabled) mWidget.color = disabledColor;
        else mWidget.color = mDefaultColor;
    }
}

/// <summary>A button: swaps its sprite by state, and takes no input while its collider is off.</summary>
public class UIButton : UIButtonColor
{
    public string pressedSprite;
    public string disabledSprite;
    /// <summary>Held only: no hover events are delivered here.</summary>
    public string hoverSprite;

    UISprite mSprite;
    string mNormalSprite;

    /// <summary>Enabled with an enabled collider; setting it switches the collider.</summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col != null && col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
                SetState(value ? State.Normal : State.Disabled);
            }
            else enabled = value;
        }
    }

    /// <summary>The sprite of the normal state, at first the sprite's own.</summary>
    public string normalSprite
    {
        get
        {
            if (!mInitDone) OnInit();
            return mNormalSprite;
        }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = mWidget as UISprite;
        if (mSprite != null) mNormalSprite = mSprite.spriteName;
    }

    protected override void SetState(State state)
    {
        base.SetState(state);
        if (state == State.Pressed) SetSprite(pressedSprite);
        else if (state == State.Disabled) SetSprite(disabledSprite);
        else SetSprite(mNormalSprite);
    }

    void SetSprite(string sp)
    {
        if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp)
            mSprite.spriteName = sp;
    }
}

/// <summary>A bar showing a value from 0 to 1 on its foreground widget, with an optional thumb.</summary>
public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection
    {
        LeftToRight,
    }

    static UIProgressBar current;

    public Transform thumb;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] UIWidget mBG;
    [SerializeField] UIWidget mFG;
    [SerializeField] float mValue = 1f;
    [SerializeField] FillDirection mFill = FillDirection.LeftToRight;

    public UIWidget foregroundWidget
    {
        get { return mFG; }
        set
        {
            if (mFG == value) return;
            mFG = value;
            ForceUpdate();
        }
    }

    public UIWidget backgroundWidget
    {
        get { return mBG; }
        set
        {
            if (mBG == value) return;
            mBG = value;
            ForceUpdate();
        }
    }

    public FillDirection fillDirection
    {
        get { return mFill; }
        set
        {
            if (mFill == value) return;
            mFill = value;
            ForceUpdate();
        }
    }

    /// <summary>A change updates the bar and then runs onChange (not from inside another bar's onChange).</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (val == mValue) return;
            mValue = val;
            ForceUpdate();
            if (current == null && enabled && gameObject.activeInHierarchy)
            {
                current = this;
                try { EventDelegate.Execute(onChange); }
                finally { current = null; }
            }
        }
    }

    /// <summary>Fills a Filled foreground sprite to the value and moves the thumb along the bar.</summary>
    public void ForceUpdate()
    {
        UIBasicSprite sprite = mFG as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
        {
            sprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;
            sprite.fillAmount = mValue;
        }
        UIWidget w = mFG != null ? mFG : mBG;
        if (thumb == null || w == null) return;
        Vector4 r = w.LocalRect();
        Vector3 p = w.cachedTransform.TransformPoint(new Vector3(Mathf.Lerp(r.x, r.z, mValue), (r.y + r.w) * 0.5f, 0f));
        Transform t = thumb.parent;
        if (t != null)
        {
            p = t.InverseTransformPoint(p);
            thumb.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), 0f);
        }
        else thumb.position = p;
    }

    /// <summary>Moves the value by a drag of delta screen pixels along the bar.</summary>
    protected void DragBy(Vector2 delta)
    {
        UIWidget w = mFG != null ? mFG : mBG;
        if (w == null || w.width == 0) return;
        UIRoot root = NGUITools.FindInParents<UIRoot>(w.cachedTransform);
        float units = delta.x * (root != null ? root.GetPixelSizeAdjustment(Screen.height) : 1f);
        value = mValue + units / w.width;
    }
}

/// <summary>A progress bar the user drags: on its own collider or on the thumb.</summary>
public class UISlider : UIProgressBar
{
    void Start()
    {
        if (thumb != null && thumb.GetComponent<Collider>() != null)
            UIEventListener.Get(thumb.gameObject).onDrag += OnDragThumb;
    }

    void OnDrag(Vector2 delta)
    {
        DragBy(delta);
    }

    void OnDragThumb(GameObject go, Vector2 delta)
    {
        DragBy(delta);
    }
}

/// <summary>A text field: holds its value, shows it on its label, validates what is typed.</summary>
public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        AutoCorrect,
        Password,
    }

    public enum Validation
    {
        None,
        Integer,
        Float,
        Alphanumeric,
        Username,
        Name,
    }

    /// <summary>Returns the character to accept in place of addedChar, or 0 to refuse it.</summary>
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    static UIInput current;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public Validation validation = Validation.None;
    /// <summary>Most characters the value may hold; 0 for no limit.</summary>
    public int characterLimit;
    public OnValidate onValidate;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    /// <summary>When set, pressing the field clears its value.</summary>
    public bool onPressClearValue;

    [SerializeField] string mValue = "";
    string mDefaultText;

    /// <summary>Setting it validates each character, shows the result and runs onChange when it changed.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            if (mDefaultText == null && label != null) mDefaultText = label.text;
            string v = Validate(value);
            if (v == mValue) return;
            mValue = v;
            UpdateLabel();
            if (current == null)
            {
                current = this;
                try { EventDelegate.Execute(onChange); }
                finally { current = null; }
            }
        }
    }

    /// <summary>Ends the input: the object's OnSubmit handlers (UIEventListener.onSubmit) receive it.</summary>
    public void Submit()
    {
        if (gameObject.activeInHierarchy) gameObject.SendMessage("OnSubmit", null, SendMessageOptions.DontRequireReceiver);
    }

    void OnPress(bool isPressed)
    {
        if (isPressed && onPressClearValue) value = "";
    }

    void UpdateLabel()
    {
        if (label == null) return;
        if (mValue.Length == 0) label.text = mDefaultText ?? "";
        else if (inputType == InputType.Password) label.text = new string('*', mValue.Length);
        else label.text = mValue;
    }

    string Validate(string val)
    {
        if (string.IsNullOrEmpty(val)) return "";
        StringBuilder sb = new StringBuilder(val.Length);
        foreach (char ch in val)
        {
            char c = ch;
            if (onValidate != null) c = onValidate(sb.ToString(), sb.Length, c);
            else if (validation != Validation.None) c = Validate(sb.ToString(), sb.Length, c);
            if (c != 0) sb.Append(c);
        }
        if (characterLimit > 0 && sb.Length > characterLimit) sb.Length = characterLimit;
        return sb.ToString();
    }

    char Validate(string text, int pos, char ch)
    {
        switch (validation)
        {
            case Validation.Integer:
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                break;
            case Validation.Float:
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                if (ch == '.' && !text.Contains(".")) return ch;
                break;
            case Validation.Alphanumeric:
                if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9')) return ch;
                break;
            case Validation.Username:
                if (ch >= 'A' && ch <= 'Z') return (char)(ch - 'A' + 'a');
                if ((ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9')) return ch;
                break;
            case Validation.Name:
                // Capitals start words; an apostrophe or a space may not follow another, and one apostrophe at most.
                char lastChar = text.Length > 0 ? text[Mathf.Clamp(pos, 0, text.Length - 1)] : ' ';
                char nextChar = text.Length > 0 ? text[Mathf.Clamp(pos + 1, 0, text.Length - 1)] : '\n';
                if (ch >= 'a' && ch <= 'z') return lastChar == ' ' ? (char)(ch - 'a' + 'A') : ch;
                if (ch >= 'A' && ch <= 'Z') return (lastChar != ' ' && lastChar != '\'') ? (char)(ch - 'A' + 'a') : ch;
                if (ch == '\'' && lastChar != ' ' && lastChar != '\'' && nextChar != '\'' && !text.Contains("'")) return ch;
                if (ch == ' ' && lastChar != ' ' && lastChar != '\'' && nextChar != ' ' && nextChar != '\'') return ch;
                break;
            default:
                return ch;
        }
        return (char)0;
    }
}
