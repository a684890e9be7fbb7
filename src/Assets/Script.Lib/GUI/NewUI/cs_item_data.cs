/// <summary>
/// 物品/装备: one slot of a package (the item bag, the role's equipment). The server sends the record
/// (cs_packet_item, cs_packet_char_equip); the battle attributes come apart (cs_packet_battle_attr).
/// </summary>
public class cs_item_data
{
    public int m_i32Index;                  //包裹中的位置
    public uint m_u32ID;                    //物品ID
    public int m_i32Count;
    public int m_i32MaxCount;
    public int m_i32Level;
    public int m_i32Exp;
    public int m_i32CurrLevelExp;           //当前等级已获得的经验
    public int m_i32MaxLevelExp;            //升到最高等级所需经验
    public int m_i32EquipMaxLevel;
    public uint m_u32Color;
    public uint m_u32EquipType;             //装备部位
    public int m_i32Career = -1;            //可装备的职业, -1 所有职业
    public uint m_u32EvolutionId;
    public uint m_u32QualityId;
    public int m_i32blGodSeal;              //神印装备
    public int m_iStartLevel;               //星级
    public ushort m_u16MaxStarLevel;
    public ushort m_u16RunestoneIndex;      //镶嵌的符石(符石包裹下标 + 1), 0 没有
    public int m_i32CombatPower;
    public int m_i32SellPrice;
    public int m_i32Weight;
    public uint m_u32DiamondNum;
    public int m_i32MaterialNum;            //进化材料个数
    public uint[] m_pu32MaterialId;         //进化材料
    public int EvolvePlacedFlag;            //已放入的进化材料(按位)
    public uint m_u32SkillId;
    public int m_i32SkillLevel;
    public int m_i32SkillMaxLevel;
    public int m_i32FragmentIndex;
    public int m_i32FragmentNum;
    public int m_i32LevelupSortIndex;
    public int m_i32SellSortIndex;
    public int m_i32DecomposeSortIndex;
    public int m_i32UpgradeSortIndex;
    public int m_i32WearSortIndex;
    public int[] m_pBattleAttr = new int[cs_player_data.BATTLE_ATTR_NUM];
    public int[] m_pNextLevelBattleAttr = new int[cs_player_data.BATTLE_ATTR_NUM];
}
