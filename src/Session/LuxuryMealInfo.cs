public class LuxuryMealInfo
{
    public const int MEAL_NUM = 2;

    public int ReceivedFlag;
    public ushort[] MaxAddTimes = new ushort[MEAL_NUM];
    public ushort[] AddedTimes = new ushort[MEAL_NUM];
    public ushort[] TotalVigor = new ushort[MEAL_NUM];
    public ushort[] CurAddCost = new ushort[MEAL_NUM];
    public ushort[] NextAddVigor = new ushort[MEAL_NUM];
}
