// Plain stand-in for NGUI: UIPanel (a clipped area that groups widgets), UIScrollView (drags a panel's
// content) and UIDragScrollView (hands drags on a child to its scroll view). Nothing is drawn or
// dragged by a pointer; the clip region, offsets, alpha and depth are kept, and resetting a scroll view
// brings its content and the clip offset back to where they started.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] Vector2 mClipOffset = Vector2.zero;
    [SerializeField] Vector4 mClipRange = Vector4.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    /// <summary>Centre x, y and size x, y of the clipped area, before the clip offset.</summary>
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    /// <summary>The size of the area the panel shows: its clip region, or the screen when it clips nothing.</summary>
    public float width { get { return mClipRange.z > 0f ? mClipRange.z : Screen.width; } }
    public float height { get { return mClipRange.w > 0f ? mClipRange.w : Screen.height; } }

    /// <summary>Sets the clip region from its bottom-left corner and its size.</summary>
    public void SetRect(float x, float y, float w, float h)
    {
        mClipRange = new Vector4(x + w * 0.5f, y + h * 0.5f, Mathf.Max(w, 2f), Mathf.Max(h, 2f));
    }
}

public class UIScrollView : MonoBehaviour
{
    UIPanel mPanel;
    bool mStartKept;
    Vector3 mStartPosition;
    Vector2 mStartOffset;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

    void Awake() { KeepStart(); }

    void KeepStart()
    {
        if (mStartKept || panel == null) return;
        mStartKept = true;
        mStartPosition = transform.localPosition;
        mStartOffset = panel.clipOffset;
    }

    /// <summary>Brings the content back to where it started (its top-left in view).</summary>
    public void ResetPosition()
    {
        KeepStart();
        if (!mStartKept) return;
        transform.localPosition = mStartPosition;
        panel.clipOffset = mStartOffset;
    }

    /// <summary>Stops the spring that would pull the content back in view: there is none to stop.</summary>
    public void DisableSpring() { }

    /// <summary>Moves the content by an offset, as a drag does: the panel moves and its clip offset the other way.</summary>
    public void MoveRelative(Vector3 relative)
    {
        KeepStart();
        transform.localPosition += relative;
        if (panel != null)
        {
            Vector2 offset = panel.clipOffset;
            offset.x -= relative.x;
            offset.y -= relative.y;
            panel.clipOffset = offset;
        }
    }
}

public class UIDragScrollView : MonoBehaviour
{
    UIScrollView mScroll;

    /// <summary>The scroll view that drags on this object move; found among the parents when not set.</summary>
    public UIScrollView scrollView
    {
        get
        {
            if (mScroll == null) mScroll = GetComponentInParent<UIScrollView>();
            return mScroll;
        }
        set { mScroll = value; }
    }
}
