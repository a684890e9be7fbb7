public class VipPrerogativeInfo
{
}
