/// <summary>
/// 商队类型
/// </summary>
public enum CaravanType
{
   Mineral  = 0,      //矿石商队
   Silk     = 1,      //丝绸商队
   Gold     = 2,      //黄金商队
   Noble    = 3,      //贵族商队
   Royal    = 4,      //皇家商队
   /// <summary>
   /// End is 5, the number of caravan kinds above it.
   /// </summary>
   End      = 5,      //结束标记
}
