public class cs_get_evolution_answer
{
    public int m_i32Type;
    public int m_i32ErrorCode;
    public bool CanEvolve;
    public bool HasMaterialAttr;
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
    public int m_i32Level;
    public int[] m_pBattleAttr;
    public int[] m_pMaterialBattleAttr;
}
