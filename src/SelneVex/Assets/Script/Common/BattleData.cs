public class BattleData
{
}
