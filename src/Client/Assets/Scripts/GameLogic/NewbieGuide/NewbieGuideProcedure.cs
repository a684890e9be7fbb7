/// <summary>
/// 新手引导过程: 一次引导, 它的段落(NewbieGuideParagraph.mProcedure)都属于它
/// </summary>
public class NewbieGuideProcedure
{
}
