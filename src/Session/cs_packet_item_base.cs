public class cs_packet_item_base
{
    public int m_i32Index;
    public uint m_u32ID;
    public int m_i32Count;
    public int m_i32MaxCount;
    public uint m_u32EquipType;
    public int m_i32EquipMaxLevel;
    public int m_i32Weight;
    public uint m_u32DiamondNum;
    public int m_i32CombatPower;
    public uint m_u32EvolutionId;
    public uint m_u32QualityId;
    public int m_i32blGodSeal;
    public uint m_u32Color;
}
