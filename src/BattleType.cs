public enum BattleType
{
    /// <summary>
    /// None is 0, the default, so an unset battle type means not open.
    /// </summary>
    None,                   //未开放
    Normal,                 //简单
    Elite,                  //精英
    Arena,                  //竞技场
    Demon,                  //降魔
    Defence,                //守卫
    Survival,               //突围
    Race,                   //竞速
}
