//角色战斗属性 (index into a character's m_pBattleAttr, cs_Int32[22]; the others are set by number)
public enum CHAR_BATTLE_ATTR_TYPE
{
    MAX_MP = 1,         //Mp上限
    MP = 4,             //现在Mp
    SP = 5,             //现在Sp
    SP_RESTORE = 16,    //Sp恢复
    SPURT_COST_SP = 17, //蓄力消耗Sp的比例 (%)
    SKILL_SP_COST = 18, //抓取消耗Sp
    CATCH_HP_PROB = 19, //抓取血量恢复
    ROLL_COST_SP = 20,  //翻滚消耗Sp
    LUCKY = 21,         //幸运
}
