public class cs_Vector2
{
}
