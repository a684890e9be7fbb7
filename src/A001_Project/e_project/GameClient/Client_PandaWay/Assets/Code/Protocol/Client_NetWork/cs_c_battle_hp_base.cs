/// <summary>
/// 战斗统计：血、心血或气力的初始值与回复、减少
/// </summary>
public class cs_c_battle_hp_base
{
    public uint m_u32Init;
    public uint m_u32RecoverCount;
    public uint m_u32RecoverMax;
    public uint m_u32RecoverMin;
    public uint m_u32RecoverTotal;
    public uint m_u32ReduceCount;
    public uint m_u32ReduceMax;
    public uint m_u32ReduceMin;
    public uint m_u32ReduceTotal;
}
