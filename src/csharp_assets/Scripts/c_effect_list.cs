public class c_effect_list
{
}
