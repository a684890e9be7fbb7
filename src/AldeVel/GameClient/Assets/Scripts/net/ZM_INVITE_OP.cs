public enum ZM_INVITE_OP
{
    ZM_INVITE_INCAMPAINT = 1,   //正被邀请进入副本
}
