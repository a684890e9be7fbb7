public class csGuildFight
{
}
