/*
 * Guild member ranks ordered from chairman down, and guild error codes with explicit, sparse
 * values.
 */
namespace TcpProto
{
    public enum GuildMemRank
    {
        CHAIRMAN = 0,
        VICE_CHAIRMAN,
        KNIGHT,
        MEMBER,
        /// <summary>
        /// END is 4, one past MEMBER and equal to the number of ranks declared before it.
        /// </summary>
        END,
    }
    /*******工会接口错误码具体定义******/
    /*******工会接口错误码具体定义******/
    public enum GuildErrorCode
    {
        ZM_ERROR_OK,                                  ///<成功

        /// <summary>
        /// Explicit values make declaration order irrelevant, so OVERFLOW at 6 may sit above
        /// NOT_EXISTS at 5.
        /// </summary>
        ZM_ERROR_OVERFLOW = 6,                       ///<数量超过上限
        ZM_ERROR_NOT_EXISTS = 5,                       ///<数据不存在

        ZM_ERROR_GUILD_CREATE_SAME_NAME = 9,                  ///工会名字已存在
        ZM_ERROR_OPERATE_NOT_ALLOW = 17,                      ///低等级无法进行操作

        ZM_ERROR_GUILD_NOT_VICE_CHAIRMAN = 30,                ///非会长
        ZM_ERROR_GUILD_CREATE_MEMBER = 32,                    ///已经创建成员/工会
        ZM_ERROR_GUILD_MEMBER_ALREADY = 33,                ///已经是其他工会成员
        /// <summary>
        /// Shares its description with ZM_ERROR_GUILD_MEMBER_ALREADY but is a distinct code, 34
        /// against 33.
        /// </summary>
        ZM_ERROR_GUILD_OTHER_MEMBER_ALREADY = 34,        ///已经是其他工会成员
        ZM_ERROR_GUILD_MEMBER_MAX = 35,                     ///成员超过上限

        ZM_ERROR_GUILD_VICE_PRESIDENT_ALREADY = 36,        ///已经有副会长
        ZM_ERROR_GUILD_NOT_MEMBER = 37,                       ///非公会成员
        ZM_ERROR_GUILD_JOIN_ALREADY = 38,                    ///已经申请加入过

        ZM_ERROR_GUILD_NAME_ILLEGAL = 48,                    ///含有非法字符

        ZM_ERROR_GUILD_FIGHTING = 57,                         ///掠夺时不允许操作

        ZM_ERROR_GUILD_SKILL = 59,                           ///不满足技能开放条件
        /// <summary>
        /// At 272 this is the largest guild code, within the 16383 ceiling.
        /// </summary>
        ZM_ERROR_OUT_OF_VICE_PRESIDENT_NUM = 272,           ///副会长已满
                                                            // MAX VALUE is 16383
    };
}
