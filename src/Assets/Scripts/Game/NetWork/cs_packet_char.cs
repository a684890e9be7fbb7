public class cs_packet_char : cs_packet_event_base
{
    public int m_i32Career;
    public int m_i32Level;
    public int m_i32Exp;
    public int m_i32LevelUpExp;
    public string m_szPrefabSkinName;
    public string m_szPrefabWeaponName;
    public int m_i32StarPosProgress;
    public int m_i32EquipSetLevel;
    public int m_i32WeightMax;
}
