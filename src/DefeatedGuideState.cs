/// <summary>
/// 经验不足提示框状态
/// </summary>
public enum DefeatedGuideState
{
    /// <summary>
    /// NIL is 0, so an unset state reads as unknown.
    /// </summary>
    NIL             = 0,    //未知，空
    SHOW_RECOMMAND  = 1,    //展示推荐
    SHOW            = 2,    //显示    
    HIDE            = 3     //隐藏
}
