/// <summary>
/// 战斗界面（HUD）显示的一名角色的战斗状态：血/心血/气力、技能与冷却、被动技能、
/// 坐骑与助战次数、Boss/魔神/守护目标的血量与名字、波数、帧数
/// </summary>
public class cs_fight_panel
{
    public const int SKILL_NUM = 3;                 // 技能栏数
    public const int FASHION_SKILL_NUM = 3;         // 时装技能栏数
    public const int PASSIVE_SKILL_NUM = 20;        // 被动技能（角色 10 + 坐骑 10）

    public string m_szName;                         // 角色名字
    public int m_i32RoleLevel;                      // 角色等级（对战时为对手等级）
    public int m_i32Role2Level;                     // 第二个对手等级

    public int m_i32MaxHp;
    public int m_i32Hp;
    public int m_i32MaxMp;
    public int m_i32Mp;
    public int m_i32MaxSp;
    public int m_i32Sp;
    public int m_i32CatchSp;                        // 抓取花费的气力
    public int m_i32RollSp;                         // 翻滚花费的气力
    public int m_blOutOfSp;                         // 气力不足

    public int m_i32AttackCombMin;                  // 连击数
    public int m_i32HittedMax;                      // 受击次数

    public int m_i32HorseNum;                       // 可召唤坐骑次数
    public int m_i32FriendNum;                      // 可召唤助战次数
    public int m_blAutoFight;                       // 自动战斗
    public int FreeReviveTimes;                     // 免费复活次数

    public cs_fight_panel_skill[] m_pSkill;         // 技能
    public cs_fight_panel_skill[] m_pFashionSkill;  // 时装技能
    public int m_i32PassiveSkillNum;
    public cs_fight_panel_passive_skill[] m_pPassiveSkill;

    // 魔神、Boss、对战的对手
    public int m_i32GodLevel;
    public cs_Int32 m_i32GodHp = new cs_Int32();
    public int m_i32GodMaxHp;
    public string m_szGodName;
    public int m_i32God2Hp;
    public int m_i32God2MaxHp;
    public string m_szGod2Name;
    public int m_i32GodEndTime;                     // 魔神战总时间（秒）
    public int m_i32GodCurrEndTime;                 // 魔神战本次时间（秒）
    public bool m_blBoss;                           // Boss 在角色附近
    public string m_szBossHalfLength;               // Boss 半身像

    // 守护目标
    public int m_i32GuardHp;
    public int m_i32GuardMaxHp;
    public int m_i32GuardEndTime;

    public int m_i32MonsterBornNum;                 // 已出的怪物波数
    public int m_iFrames;                           // 战斗帧数
    public bool m_blEnd;                            // 战斗结束

    public cs_fight_panel()
    {
        int i;
        m_pSkill = new cs_fight_panel_skill[SKILL_NUM];
        for (i = 0; i < m_pSkill.Length; i++)
        {
            m_pSkill[i] = new cs_fight_panel_skill();
        }
        m_pFashionSkill = new cs_fight_panel_skill[FASHION_SKILL_NUM];
        for (i = 0; i < m_pFashionSkill.Length; i++)
        {
            m_pFashionSkill[i] = new cs_fight_panel_skill();
        }
        m_pPassiveSkill = new cs_fight_panel_passive_skill[PASSIVE_SKILL_NUM];
        for (i = 0; i < m_pPassiveSkill.Length; i++)
        {
            m_pPassiveSkill[i] = new cs_fight_panel_passive_skill();
        }
    }
}
