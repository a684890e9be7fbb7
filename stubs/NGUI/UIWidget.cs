// Plain stand-in for NGUI: the widget base classes (UIRect, UIWidget, UIWidgetContainer). Nothing is
// drawn; a widget keeps what the game sets (color, alpha, size, depth, pivot, anchors) in serialized
// fields, so Instantiate copies it, and reading gives back what was set.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>One side's anchor: its offset in pixels from what it follows (held only).</summary>
    [System.Serializable]
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }

    /// <summary>Anchors are held, not applied: nothing is laid out on a screen.</summary>
    public void ResetAndUpdateAnchors() { }

    /// <summary>Told after the object moved to another parent: nothing to look up again here.</summary>
    public virtual void ParentHasChanged() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color { get { return mColor; } set { if (mColor != value) { mColor = value; MarkAsChanged(); } } }
    public override float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public virtual int width { get { return mWidth; } set { SetDimensions(value, mHeight); } }
    public virtual int height { get { return mHeight; } set { SetDimensions(mWidth, value); } }

    public void SetDimensions(int w, int h)
    {
        mWidth = Mathf.Max(w, 2);
        mHeight = Mathf.Max(h, 2);
        MarkAsChanged();
    }

    /// <summary>A plain widget has no native size; a sprite or label overrides this.</summary>
    public virtual void MakePixelPerfect() { }

    /// <summary>Marks the widget for redrawing: nothing is drawn, so nothing to do.</summary>
    public virtual void MarkAsChanged() { }

    /// <summary>Makes a BoxCollider on the object cover the widget's rectangle.</summary>
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
    }
}

/// <summary>Base of the widgets that only hold others (buttons, toggles).</summary>
public abstract class UIWidgetContainer : MonoBehaviour { }
