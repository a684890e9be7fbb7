/// <summary>
/// 平面上的偏移（烘焙动作时记录的骨骼相对角色的位置：x 向右，y 向前）
/// </summary>
public class cs_Vector2
{
    public float x;
    public float y;

    public cs_Vector2()
    {
    }

    public cs_Vector2(float fX, float fY)
    {
        x = fX;
        y = fY;
    }
}
