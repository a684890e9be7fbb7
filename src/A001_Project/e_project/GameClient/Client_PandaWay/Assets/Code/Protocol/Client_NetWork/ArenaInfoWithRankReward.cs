/// <summary>
/// 竞技场信息和竞技场第一名的奖励圣器
/// </summary>
public class ArenaInfoWithRankReward
{
    public ArenaInfoWithRank ArenaInfo;
    public uint RankNo1ItemID;
    public int[] RankNo1ItemAttrs = new int[cs_player_data.BATTLE_ATTR_NUM];

    public const int ATTR_COMBAT_POWER = 22;    //属性表最后一项是战斗力

    public int[] GetRankNo1ItemAttrs(out int i32CombatPower)
    {
        i32CombatPower = RankNo1ItemAttrs[ATTR_COMBAT_POWER];
        return RankNo1ItemAttrs;
    }
}
