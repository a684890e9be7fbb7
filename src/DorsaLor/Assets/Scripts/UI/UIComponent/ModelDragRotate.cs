using UnityEngine;

/// <summary>
/// 拖动旋转界面上的模型 (a model shown on a panel turns round its up axis as the finger drags across it)
/// </summary>
public class ModelDragRotate : MonoBehaviour
{
    const float DEGREES_PER_PIXEL = 0.5f;

    void OnDrag(Vector2 delta)
    {
        transform.Rotate(new Vector3(0f, -delta.x * DEGREES_PER_PIXEL, 0f), Space.World);
    }
}
