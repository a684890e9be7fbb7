public class csRandom
{
}
