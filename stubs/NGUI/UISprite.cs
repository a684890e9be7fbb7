// Plain stand-in for NGUI: sprites (UIBasicSprite, UISprite) and the sprite-name animation
// (UISpriteAnimation). Nothing is drawn: the sprite keeps its name, type, fill amount and border, and
// the animation keeps its settings and tells whether it is still playing.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected float mFillAmount = 1f;

    public virtual Type type { get { return mType; } set { mType = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    /// <summary>The sliced border (left, bottom, right, top); a blank sprite has none.</summary>
    public virtual Vector4 border { get { return Vector4.zero; } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = "";

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

    /// <summary>The art is blank, so it has no native size: the size stays as set.</summary>
    public override void MakePixelPerfect() { }
}

/// <summary>Steps a sprite through its frames. The art is blank, so there is no frame list to step
/// through: the sprite keeps the name the game set; a looping animation plays on, a one-shot one ends
/// after one frame's time.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;

    float mDelta;
    bool mActive = true;

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
    public string namePrefix { get { return mPrefix; } set { mPrefix = value ?? ""; } }
    public bool isPlaying { get { return mActive; } }

    void Update()
    {
        if (!mActive || mLoop || mFPS <= 0) return;
        mDelta += RealTime.deltaTime;
        if (mDelta >= 1f / mFPS) mActive = false;
    }

    public void ResetToBeginning()
    {
        mActive = true;
        mDelta = 0f;
    }
}
