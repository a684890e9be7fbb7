public class csSkillCombSystem
{
}
