public class BattleControllerData
{
}
