/// <summary>
/// 精英副本的一章 (same data as a normal chapter)
/// </summary>
public class cs_campaign_elite_data : cs_campaign_normal_data
{
}
