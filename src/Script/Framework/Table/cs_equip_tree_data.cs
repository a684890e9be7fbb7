/// <summary>
/// 装备进化树的一个节点: its evolve materials and the ways to obtain it (cs_table.GetEquipEvolutionTree)
/// </summary>
public class cs_equip_tree_data
{
    public int i32MaterialNum;
    public uint[] m_aMaterialIDs;
    public int i32GetPathNum;
    public int[] pi32GetPathId;
}
