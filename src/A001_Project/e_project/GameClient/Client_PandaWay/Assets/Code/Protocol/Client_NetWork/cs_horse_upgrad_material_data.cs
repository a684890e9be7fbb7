/// <summary>
/// 坐骑进阶丹: count and days left of each kind of time-limited pill
/// </summary>
public class cs_horse_upgrad_material_data
{
    public int[] m_pi32ExpireCount = new int[0];
    public int[] m_pi32ExpireDays = new int[0];
}
