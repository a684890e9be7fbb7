public class cCurve
{
}
