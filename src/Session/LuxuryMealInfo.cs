public class LuxuryMealInfo
{
}
