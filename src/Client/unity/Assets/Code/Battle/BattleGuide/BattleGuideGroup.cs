/// <summary>
/// 一个关卡的战斗指引, 一步一步地取出
/// </summary>
public class BattleGuideGroup
{
    private cs_battle_guide mGuide;
    private int mIndex = -1;

    public void Create(int guideId)
    {
        mGuide = dbc.m_battleGuide.GetByGuideId(guideId);
        mIndex = -1;
    }

    // 进到下一步, 没有了返回 false
    public bool Next()
    {
        if (mGuide == null || mIndex + 1 >= mGuide.GetUnitCount())
        {
            return false;
        }
        ++mIndex;
        return true;
    }

    public cs_battle_guide_unit GetCurrentUnit()
    {
        if (mGuide == null || mIndex < 0)
        {
            return null;
        }
        return mGuide.GetUnit(mIndex);
    }
}
