// Plain stand-in for NGUI: NGUITools (helpers on objects and layers) and RealTime (time that ignores
// the time scale).
using UnityEngine;

public static class NGUITools
{
    /// <summary>Activates or deactivates the object (and so its children).</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>Puts the object and everything below it on the layer.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
    }

    /// <summary>The first active camera that draws the layer, or none.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (Camera cam in Camera.allCameras)
            if (cam != null && (cam.cullingMask & mask) != 0) return cam;
        return null;
    }
}

public static class RealTime
{
    /// <summary>Seconds since the start, not scaled by Time.timeScale.</summary>
    public static float time { get { return Time.realtimeSinceStartup; } }
    /// <summary>Seconds the last frame took, not scaled by Time.timeScale.</summary>
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
