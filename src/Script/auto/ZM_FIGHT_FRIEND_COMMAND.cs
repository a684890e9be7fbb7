public enum ZM_FIGHT_FRIEND_COMMAND
{
    FRIEND = 0,     //好友切磋列表, 带战力等信息
}
