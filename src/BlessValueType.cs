public enum BlessValueType
{
    /// <summary>
    /// Increase is 0, the default value; the others follow as 1 to 3.
    /// </summary>
    Increase,   //每次提升
    Decrease,   //每天衰减
    SmallCrit,  //小暴击，减半
    BigCrit,    //大暴击，翻倍
}
