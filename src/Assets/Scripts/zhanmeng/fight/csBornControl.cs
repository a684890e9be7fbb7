public class csBornControl
{
}
