public class scene_role
{
}
