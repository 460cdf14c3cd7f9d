// Stand-in for NGUI (Tasharen): layout and scrolling (UITable, UIGrid, UIScrollView, SpringPanel, UICenterOnChild,
// UIWrapContent), NGUITools, UISpriteAnimation and UIPlayTween.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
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

    internal static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent) { T c = t.GetComponent<T>(); if (c != null) return c; }
        return null;
    }

    internal static Vector2 Size(Transform t)
    {
        UIWidget w = t.GetComponent<UIWidget>();
        return w != null ? new Vector2(w.width * t.localScale.x, w.height * t.localScale.y) : Vector2.zero;
    }

    // The active children in hierarchy order.
    internal static List<Transform> ActiveChildren(Transform t)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i) { Transform c = t.GetChild(i); if (c.gameObject.activeSelf) list.Add(c); }
        return list;
    }
}

// Lays out its active children in rows of `columns` cells (all in one row when 0), each cell as big as its widget.
public class UITable : UIWidgetContainer
{
    public int columns;
    public Vector2 padding = Vector2.zero;
    public bool repositionNow;

    public List<Transform> GetChildList() { return NGUITools.ActiveChildren(transform); }

    void Start() { Reposition(); }
    void LateUpdate() { if (repositionNow) Reposition(); }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        int rows = (list.Count + cols - 1) / cols;
        float[] colW = new float[cols], rowH = new float[rows];
        for (int i = 0; i < list.Count; ++i)
        {
            Vector2 s = NGUITools.Size(list[i]);
            colW[i % cols] = Mathf.Max(colW[i % cols], s.x);
            rowH[i / cols] = Mathf.Max(rowH[i / cols], s.y);
        }
        float y = 0f;
        for (int r = 0; r < rows; ++r)
        {
            float x = 0f;
            for (int c = 0; c < cols && r * cols + c < list.Count; ++c)
            {
                Transform t = list[r * cols + c];
                t.localPosition = new Vector3(x + padding.x + colW[c] * 0.5f, y - padding.y - rowH[r] * 0.5f, t.localPosition.z);
                x += colW[c] + padding.x * 2f;
            }
            y -= rowH[r] + padding.y * 2f;
        }
    }
}

// Places its active children on a grid of cellWidth x cellHeight cells, maxPerLine to a line (0 = one line).
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f, cellHeight = 200f;

    void Start() { Reposition(); }

    public void Reposition()
    {
        List<Transform> list = NGUITools.ActiveChildren(transform);
        for (int i = 0; i < list.Count; ++i)
        {
            int a = maxPerLine > 0 ? i % maxPerLine : i, b = maxPerLine > 0 ? i / maxPerLine : 0;
            float z = list[i].localPosition.z;
            list[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * a, -cellHeight * b, z) : new Vector3(cellWidth * b, -cellHeight * a, z);
        }
    }
}

// Scrolling moves the panel's transform and shifts its clip offset the other way; ResetPosition goes back to the start.
public class UIScrollView : MonoBehaviour
{
    Vector3 mStartPos;
    Vector2 mStartClip;
    bool mInit;

    void Awake() { Init(); }
    void Init()
    {
        if (mInit) return;
        mInit = true;
        mStartPos = transform.localPosition;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) mStartClip = p.clipOffset;
    }

    public void ResetPosition()
    {
        Init();
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStartPos;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipOffset = mStartClip;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

// Moves a panel towards a target position over the frames, keeping its clipped content in place.
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;
    UIPanel mPanel;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Start() { mPanel = GetComponent<UIPanel>(); }

    void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        float delta = Mathf.Min(Time.unscaledDeltaTime, 1f), f = 0f;
        for (int ms = Mathf.RoundToInt(delta * 1000f); ms > 0; --ms) f = Mathf.Lerp(f, 1f, 0.001f * strength);
        Vector3 after = Vector3.Lerp(before, target, f);
        if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
        t.localPosition = after;
        if (mPanel != null) mPanel.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;

    // Springs the scroll view's panel so that the target sits at the centre of the clipped area.
    public void CenterOn(Transform target)
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(transform);
        if (panel == null || target == null) return;
        Transform pt = panel.transform;
        Vector3 offset = pt.InverseTransformPoint(target.position) - new Vector3(panel.clipOffset.x, panel.clipOffset.y, 0f);
        offset.z = 0f;
        SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength);
    }
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
    public int minIndex, maxIndex;
    public OnInitializeItem onInitializeItem;
}

// Steps its UISprite through the atlas sprites whose names start with namePrefix, in name order.
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;
    readonly List<string> frames = new List<string>();
    UISprite mSprite;
    float mDelta;
    int mIndex;
    bool mActive = true;

    public bool isPlaying { get { return mActive; } }

    public void Play() { mActive = true; }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        Apply();
    }

    void Start()
    {
        mSprite = GetComponent<UISprite>();
        if (mSprite != null && mSprite.atlas != null)
            foreach (UISpriteData sd in mSprite.atlas.spriteList) if (sd.name.StartsWith(namePrefix)) frames.Add(sd.name);
        frames.Sort(string.CompareOrdinal);
    }

    void Update()
    {
        if (!mActive || frames.Count < 2 || framesPerSecond <= 0) return;
        mDelta += Mathf.Min(1f, Time.unscaledDeltaTime);
        float rate = 1f / framesPerSecond;
        while (rate < mDelta)
        {
            mDelta = rate > 0f ? mDelta - rate : 0f;
            if (++mIndex >= frames.Count) { mIndex = 0; mActive = loop; }
            if (mActive) Apply();
        }
    }

    void Apply()
    {
        if (mSprite != null && mIndex < frames.Count) mSprite.spriteName = frames[mIndex];
    }
}

// Plays the tweens on its target (and the target's children when includeChildren) that share its tweenGroup.
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup;
    public bool includeChildren, resetOnPlay;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (resetOnPlay) tw.ResetToBeginning();
            tw.Play(forward);
        }
    }
}
