/// <summary>
/// 角色身上的一件装备（战斗中不持有资源，销毁时无需释放）
/// </summary>
public class csEquip
{
    public void UnInit()
    {
    }
}
