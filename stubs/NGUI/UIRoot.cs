// Plain stand-in for NGUI: the scripts that only hold settings here, as nothing is drawn: UIRoot (the
// UI's virtual screen size), UIViewport (a camera shown in a rectangle of the UI), UIDragCamera and
// UIDraggableCamera (dragging that moves a camera).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    /// <summary>The height, in virtual pixels, the UI is laid out for.</summary>
    public int manualHeight = 720;
}

public class UIViewport : MonoBehaviour
{
    /// <summary>The UI camera that the corners are seen with.</summary>
    public Camera sourceCamera;
    /// <summary>The corners of the rectangle this object's camera draws into.</summary>
    public Transform topLeft;
    public Transform bottomRight;
}

public class UIDraggableCamera : MonoBehaviour { }

public class UIDragCamera : MonoBehaviour
{
    /// <summary>The camera that drags on this object move.</summary>
    public UIDraggableCamera draggableCamera;
}
