public enum PLAYER_STATE
{
    INVISIBLE = 3,      //查无此人, 不带角色信息
}
