// Plain stand-in for NGUI: UICamera, the camera script that turns touches into events sent to the
// objects under them. Nothing is touched here: the host or a test sends an event with Notify (as NGUI
// does once it found the object), which sets the statics the game reads (the touch, over the UI while
// the event is sent; the last hit) and sends the message to the object. The host's click presses the object
// with Press: the mouse goes down on it, and it is the object under the mouse while the mouse stays there and
// till the mouse's release, even if its click hid it (NGUI's touch keeps the object it pressed).
using System;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>A touch (or the mouse): where it is and the object under it.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public GameObject current;
    }

    /// <summary>The touch being handled while an event is sent, otherwise none.</summary>
    public static MouseOrTouch currentTouch;
    /// <summary>What the last event hit.</summary>
    public static RaycastHit lastHit;
    /// <summary>The camera the item tooltips are placed with (none: they follow the mouse).</summary>
    public static Camera TipCamera;
    /// <summary>The object whose tooltip is shown (none: the tooltip hides).</summary>
    public static GameObject TipGameObj;

    static GameObject mHovered, mPressed;
    static Vector3 mHoverPos;
    static int mPressFrame = -2;

    /// <summary>The object of the UI the mouse is on: the one last pressed (Press), while the mouse stays there. As NGUI's
    /// touch keeps the object it pressed, that object stays under the mouse till its release, even if its click hid it.</summary>
    public static GameObject hoveredObject
    {
        get
        {
            // the touch that pressed it: its down frame and the next, its release (Press's tap)
            if (mPressed != null && (Time.frameCount == mPressFrame || Time.frameCount == mPressFrame + 1)) return mPressed;
            return mHovered != null && mHovered.activeInHierarchy && Input.mousePosition == mHoverPos ? mHovered : null;
        }
    }

    /// <summary>Whether a touch (or the mouse) is on an object of the UI right now.</summary>
    public static bool isOverUI { get { return currentTouch != null ? currentTouch.current != null : hoveredObject != null; } }

    /// <summary>The player's finger on an object of the UI: mouse button 0 goes down on it (where the camera that
    /// draws it shows it) at the next frame, when <paramref name="down"/> runs, and up at the one after, the object under it.</summary>
    public static void Press(GameObject go, Action down = null)
    {
        Camera cam = go.GetComponentInParent<Camera>();
        mHoverPos = cam != null ? cam.WorldToScreenPoint(go.transform.position) : Input.mousePosition;
        mHovered = go;
        // what NGUI's camera touches has a collider (the views leave it out where no code looks it up)
        Collider box = go.GetComponent<Collider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        lastHit = new RaycastHit { collider = box, point = go.transform.position };
        Input.Tap(0, mHoverPos, () => { mPressed = go; mPressFrame = Time.frameCount; if (down != null) down(); });
    }

    /// <summary>Sends an event (OnClick, OnPress with a bool, OnDrag with a Vector2, ...) to an active
    /// object, as NGUI's camera does for the object under a touch.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        MouseOrTouch before = currentTouch;
        currentTouch = new MouseOrTouch { pos = Input.mousePosition, current = go };
        lastHit = new RaycastHit { collider = go.GetComponent<Collider>(), point = go.transform.position };
        try { go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver); }
        finally { currentTouch = before; }
    }
}
