public class cs_mesh_braker
{
}
