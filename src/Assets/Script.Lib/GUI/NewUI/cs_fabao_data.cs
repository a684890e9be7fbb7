/// <summary>
/// 法宝(魂魄): a soul item in the soul bag or on a star position of the role
/// </summary>
public class cs_fabao_data
{
    public uint m_u32ID;
    public uint m_u32FabaoType;
    public uint m_u32Color;
    public int m_i32Level;
    public int m_i32MaxLevel;
    public int m_i32Exp;
    public int m_i32BaseExp;                //被吞噬时提供的经验
    public int m_i32LevelUpExp;
    public int m_i32MaxLevelExp;
    public int m_i32CombatPower;
    public int[] m_pBattleAttr = new int[cs_player_data.BATTLE_ATTR_NUM];
}
