public class c_effect
{
}
