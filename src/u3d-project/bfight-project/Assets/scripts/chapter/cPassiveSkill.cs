public class cPassiveSkill
{
}
