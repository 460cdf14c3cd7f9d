// Stand-in for NGUI (Tasharen): layout and scrolling (UITable, UIGrid, UIScrollView, SpringPanel, UICenterOnChild,
// UIWrapContent), NGUITools, UISpriteAnimation and UIPlayTween.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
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

    // The bounds of the widgets under t, in t's space.
    internal static Bounds WidgetBounds(Transform t)
    {
        Bounds b = new Bounds();
        bool any = false;
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
        {
            Bounds wb = new Bounds(t.InverseTransformPoint(w.transform.position), new Vector3(w.width, w.height, 0f));
            if (any) b.Encapsulate(wb); else { b = wb; any = true; }
        }
        return b;
    }

    // The active children in hierarchy order.
    internal static List<Transform> ActiveChildren(Transform t)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i) { Transform c = t.GetChild(i); if (c.gameObject.activeSelf) list.Add(c); }
        return list;
    }
}

// Lays out its active children in rows of `columns` cells (all in one row when 0), top-left aligned, each column
// as wide and each row as high as the largest widget bounds in it.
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
        Bounds[] b = new Bounds[list.Count];
        float[] colW = new float[cols], rowH = new float[(list.Count + cols - 1) / cols];
        for (int i = 0; i < list.Count; ++i)
        {
            b[i] = NGUITools.WidgetBounds(list[i]);
            colW[i % cols] = Mathf.Max(colW[i % cols], b[i].size.x);
            rowH[i / cols] = Mathf.Max(rowH[i / cols], b[i].size.y);
        }
        float x = 0f, y = 0f;
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            t.localPosition = new Vector3(x + padding.x + b[i].extents.x - b[i].center.x, -y - padding.y - b[i].extents.y - b[i].center.y, t.localPosition.z);
            x += colW[i % cols] + padding.x * 2f;
            if ((i + 1) % cols == 0) { x = 0f; y += rowH[i / cols] + padding.y * 2f; }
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
    public enum Movement { Horizontal, Vertical, Unrestricted }
    public Movement movement = Movement.Horizontal;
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

    // Scrolls so that the clipped area sits at (x, y) of the content's scrollable range (0 = left/top, 1 = right/bottom).
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null) return;
        Bounds b = new Bounds();
        bool any = false;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            Vector3 c = transform.InverseTransformPoint(w.transform.position);
            Bounds wb = new Bounds(c, new Vector3(w.width, w.height, 0f));
            if (any) b.Encapsulate(wb); else { b = wb; any = true; }
        }
        if (!any || b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 cr = panel.baseClipRegion;
        Vector2 clip = new Vector2(cr.x + panel.clipOffset.x, cr.y + panel.clipOffset.y);
        float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
        float ox = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x), oy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
        bool h = movement != Movement.Vertical, v = movement != Movement.Horizontal;
        if (!updateScrollbars)
        {
            Vector3 pos = transform.localPosition;
            if (h) pos.x += clip.x - ox;
            if (v) pos.y += clip.y - oy;
            transform.localPosition = pos;
        }
        if (h) clip.x = ox;
        if (v) clip.y = oy;
        panel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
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
        Vector4 cr = panel.baseClipRegion;
        Vector3 offset = pt.InverseTransformPoint(target.position) - new Vector3(cr.x + panel.clipOffset.x, cr.y + panel.clipOffset.y, 0f);
        UIScrollView sv = panel.GetComponent<UIScrollView>();
        if (sv != null && sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
        if (sv != null && sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
        offset.z = 0f;
        SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength);
    }
}

// Reuses a few rows for a long list: rows that leave the clipped area move to the other end and are refilled
// through onInitializeItem(row, rowIndex, dataIndex); dataIndex counts along x, or down along -y.
public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
    public int itemSize = 100;
    public int minIndex, maxIndex;
    public OnInitializeItem onInitializeItem;
    List<Transform> mChildren = new List<Transform>();
    UIPanel mPanel;
    bool mHorizontal;
    Vector2 mLastClip;

    void Start() { SortBasedOnScrollMovement(); WrapContent(); }
    void LateUpdate() { if (mPanel != null && mPanel.clipOffset != mLastClip) WrapContent(); }

    bool CacheScrollView()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
        if (sv == null) return false;
        mPanel = sv.GetComponent<UIPanel>();
        mHorizontal = sv.movement == UIScrollView.Movement.Horizontal;
        return mPanel != null;
    }

    public void SortBasedOnScrollMovement()
    {
        if (!CacheScrollView()) return;
        mChildren = NGUITools.ActiveChildren(transform);
        if (mHorizontal) mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        SetInitPosition();
        InitChild();
    }

    public void SetInitPosition()
    {
        for (int i = 0; i < mChildren.Count; ++i)
            mChildren[i].localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
    }

    public void InitChild() { for (int i = 0; i < mChildren.Count; ++i) UpdateItem(mChildren[i], i); }

    public void WrapContent()
    {
        if (mPanel == null && !CacheScrollView()) return;
        mLastClip = mPanel.clipOffset;
        Vector4 cr = mPanel.baseClipRegion;
        Vector3 center = transform.InverseTransformPoint(mPanel.transform.TransformPoint(new Vector3(cr.x + mLastClip.x, cr.y + mLastClip.y, 0f)));
        float extents = itemSize * mChildren.Count * 0.5f;
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            Vector3 pos = t.localPosition;
            float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
            if (distance >= -extents && distance <= extents) continue;
            float step = distance < -extents ? extents * 2f : -extents * 2f;
            if (mHorizontal) pos.x += step; else pos.y += step;
            int realIndex = RealIndex(pos);
            if (minIndex != maxIndex && (realIndex < minIndex || realIndex > maxIndex)) continue;
            t.localPosition = pos;
            UpdateItem(t, i);
        }
    }

    int RealIndex(Vector3 pos) { return mHorizontal ? Mathf.RoundToInt(pos.x / itemSize) : Mathf.RoundToInt(-pos.y / itemSize); }

    void UpdateItem(Transform item, int index) { if (onInitializeItem != null) onInitializeItem(item.gameObject, index, RealIndex(item.localPosition)); }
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
