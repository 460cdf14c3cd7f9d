// Stand-in for NGUI (Tasharen): buttons, toggles (and the objects they switch), sliders, inputs, text lists and the event camera (UICamera).
// UICamera.Notify delivers an event to an object as NGUI does; the host sends clicks through it.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    protected State mState = State.Normal;
    protected bool mInitDone;
    Color mDefaultColor;
    UIWidget mWidget;

    public State state { get { return mState; } set { SetState(value, false); } }
    public Color defaultColor { get { Init(); return mDefaultColor; } set { Init(); mDefaultColor = value; if (mState == State.Normal) ApplyState(); } }

    void Awake() { Init(); }

    protected virtual void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        mDefaultColor = mWidget != null ? mWidget.color : Color.white;
    }

    public virtual void SetState(State state, bool instant)
    {
        Init();
        mState = state;
        ApplyState();
    }

    protected virtual void ApplyState()
    {
        if (mWidget == null) return;
        switch (mState)
        {
            case State.Hover: mWidget.color = hover; break;
            case State.Pressed: mWidget.color = pressed; break;
            case State.Disabled: mWidget.color = disabledColor; break;
            default: mWidget.color = mDefaultColor; break;
        }
    }

    protected virtual void OnPress(bool isPressed) { if (isEnabledState) SetState(isPressed ? State.Pressed : State.Normal, false); }
    protected virtual bool isEnabledState { get { return enabled; } }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string hoverSprite, pressedSprite, disabledSprite;
    string mNormalSprite;
    UISprite mSprite;
    bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { if (mIsEnabled == value) return; mIsEnabled = value; SetState(value ? State.Normal : State.Disabled, false); }
    }
    protected override bool isEnabledState { get { return isEnabled; } }

    public string normalSprite
    {
        get { Init(); return mNormalSprite; }
        set { Init(); mNormalSprite = value; if (mState == State.Normal) ApplyState(); }
    }

    protected override void Init()
    {
        if (mInitDone) return;
        base.Init();
        mSprite = tweenTarget.GetComponent<UISprite>();
        if (mSprite != null && mNormalSprite == null) mNormalSprite = mSprite.spriteName;
    }

    protected override void ApplyState()
    {
        base.ApplyState();
        if (mSprite == null) return;
        string name = mNormalSprite;
        if (mState == State.Hover && !string.IsNullOrEmpty(hoverSprite)) name = hoverSprite;
        else if (mState == State.Pressed && !string.IsNullOrEmpty(pressedSprite)) name = pressedSprite;
        else if (mState == State.Disabled && !string.IsNullOrEmpty(disabledSprite)) name = disabledSprite;
        if (!string.IsNullOrEmpty(name)) mSprite.spriteName = name;
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
    void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }
    void OnPress(bool isPressed) { if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send(); }
    void OnHover(bool isOver) { if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send(); }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIToggle : UIWidgetContainer
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public UIWidget activeSprite;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive = true, mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick() { if (enabled) value = !value; }

    public void Set(bool state)
    {
        if (!mStarted) { mIsActive = state; startsActive = state; if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f; return; }
        if (mIsActive == state) return;
        if (group != 0 && state)
            foreach (UIToggle tog in list.ToArray())
                if (tog != this && tog.group == group) tog.Set(false);
        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = null; }
    }
}

// Switches its objects on and off with the toggle on its object.
public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();

    void Awake() { EventDelegate.Add(GetComponent<UIToggle>().onChange, Toggle); }

    public void Toggle() { if (enabled) foreach (GameObject go in activate) go.SetActive(UIToggle.current.value); }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public UIWidget foregroundWidget, backgroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            UISprite sp = foregroundWidget as UISprite;
            if (sp != null) sp.fillAmount = v;
            if (current != null) return;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = null; }
        }
    }

    public float alpha
    {
        get { return foregroundWidget != null ? foregroundWidget.alpha : backgroundWidget != null ? backgroundWidget.alpha : 1f; }
        set
        {
            if (foregroundWidget != null) foregroundWidget.alpha = value;
            if (backgroundWidget != null) backgroundWidget.alpha = value;
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            if (label != null) label.text = value;
            Notify(onChange);
        }
    }

    // Called when the typed text is sent (Return on the device keyboard).
    public void Submit() { Notify(onSubmit); }

    void Notify(List<EventDelegate> list)
    {
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(list); }
        finally { current = null; }
    }
}

public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public int paragraphHistory = 100;
    readonly List<string> mParagraphs = new List<string>();

    public void Add(string text)
    {
        mParagraphs.Add(text);
        if (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveRange(0, mParagraphs.Count - paragraphHistory);
        UpdateLabel();
    }

    public void Clear()
    {
        mParagraphs.Clear();
        UpdateLabel();
    }

    void UpdateLabel() { if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs); }
}

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    UILabel mLabel;
    string mFullText = "";
    int mOffset;
    float mNextChar;
    bool mReset = true, mActive;

    public bool isActive { get { return mActive; } }

    public void ResetToBeginning() { Finish(); mReset = true; mActive = true; mNextChar = 0f; mOffset = 0; Update(); }

    public void Finish()
    {
        if (!mActive) return;
        mActive = false;
        if (!mReset) { mOffset = mFullText.Length; mLabel.text = mFullText; }
        EventDelegate.Execute(onFinished);
    }

    void OnEnable() { mReset = true; mActive = true; }

    void Update()
    {
        if (!mActive) return;
        if (mReset)
        {
            mOffset = 0;
            mReset = false;
            mLabel = GetComponent<UILabel>();
            mFullText = mLabel != null ? mLabel.text : "";
            mNextChar = Time.unscaledTime;
        }
        while (mOffset < mFullText.Length && mNextChar <= Time.unscaledTime)
        {
            mOffset++;
            mNextChar += 1f / Mathf.Max(1, charsPerSecond);
        }
        if (mLabel != null) mLabel.text = mFullText.Substring(0, mOffset);
        if (mOffset >= mFullText.Length) { mActive = false; EventDelegate.Execute(onFinished); }
    }
}

public class UICamera : MonoBehaviour
{
    // The mouse or a touch, as NGUI tracks it while an event is sent.
    public class MouseOrTouch
    {
        public Vector2 pos, delta;
        public GameObject current, pressed;
    }

    public static UICamera current;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static GameObject hoveredObject;
    public static Vector3 lastWorldPosition;

    // Sends the event to every script on the object (as SendMessage does) when the object is active.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
