public class csBornControlBase
{
}
