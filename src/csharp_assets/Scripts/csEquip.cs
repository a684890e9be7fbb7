public class csEquip
{
}
