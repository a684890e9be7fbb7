public class VipPrerogativeInfo
{
    public uint[] OpenRequestRmbs;      //各VIP等级需要的充值数
    public int[,] Prerogatives;         //[VIP等级, VIPPrerogativeDesc]: 次数/点数, 或开启等级(未开启为-1)

    //功能开启的最低VIP等级, 没有开启返回-1
    public int GetOpenLevel(VIPPrerogativeDesc eDesc)
    {
        if (Prerogatives == null)
        {
            return -1;
        }
        for (int i = 0; i < Prerogatives.GetLength(0); i++)
        {
            if (Prerogatives[i, (int)eDesc] > -1)
            {
                return i;
            }
        }
        return -1;
    }

    //次数类特权(次数>0)开放的最低VIP等级, 没有开放返回-1
    public int GetTimesOpenLevel(VIPPrerogativeDesc eDesc)
    {
        if (Prerogatives == null)
        {
            return -1;
        }
        for (int i = 0; i < Prerogatives.GetLength(0); i++)
        {
            if (Prerogatives[i, (int)eDesc] > 0)
            {
                return i;
            }
        }
        return -1;
    }

    //当前VIP等级的体力上限 = 基础上限 + VIP提升点数, 数据未到时返回0
    public int VigorUpperLimit()
    {
        cs_player_data playerData = Game.PlayerData;
        if (Prerogatives == null || playerData == null || playerData.m_csServerConfig == null)
        {
            return 0;
        }
        int i32VipLevel = playerData.m_i32VipLevel;
        if (i32VipLevel < 0 || i32VipLevel >= Prerogatives.GetLength(0))
        {
            return 0;
        }
        int i32Raise = Prerogatives[i32VipLevel, (int)VIPPrerogativeDesc.RaiseVigorUpperLimitPoints];
        return playerData.m_csServerConfig.m_i32VigorMaxNum + (i32Raise > 0 ? i32Raise : 0);
    }
}
