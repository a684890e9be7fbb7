public class c_effect_store
{
}
