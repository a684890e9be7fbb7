public class MsdkPayInfo
{
}
