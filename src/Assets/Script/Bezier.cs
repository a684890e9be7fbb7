using UnityEngine;

/// <summary>
/// 贝塞尔曲线 (大地图关卡之间的路点)
/// </summary>
public class Bezier
{
    /// <summary>
    /// 三次贝塞尔曲线上 t (0..1) 处的点: 起点p0, 控制点p1 p2, 终点p3
    /// </summary>
    public static Vector2 V2Bezier(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t)
    {
        float u = 1f - t;
        return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
    }
}
