public class daily_adventure_base
{
}
