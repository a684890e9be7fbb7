public class ArenaInfoWithRank
{
}
