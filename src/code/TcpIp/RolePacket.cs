/*
 * Holds the ServErrCode namespace, whose DAY_TYPE marks a day as workday 0 or holiday 1.
 */
namespace TcpProto
{
    //装备强化返回错误码

    //服务器返回错误码////////////////////////////////////////////////////////////////////
    //为了节约空间，错误码只能为0到16383。
    namespace ServErrCode
    {
        ///不要改变这个几个值的数值
        public enum DAY_TYPE
        {
            DT_WORKDAY = 0,
            DT_HOLIDAY = 1,
        }
    }
}
