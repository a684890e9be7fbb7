/*
 * Horse panel sub-page ids, numbered 1 to 5 with no zero member.
 */
namespace TcpProto
{
    public enum HorsePanelSubId
    {
        HorseInfo = 1,
        HorseSkillList = 2,
        HorseSkillUpgrade = 3,
        HorseAdvanced = 4,
        HorseAdvancedPill = 5,
    }
}
