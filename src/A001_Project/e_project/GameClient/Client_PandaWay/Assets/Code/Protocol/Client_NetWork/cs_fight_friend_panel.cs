/// <summary>
/// 可助战的好友
/// </summary>
public class cs_fight_friend_panel
{
    public int i32Num;
    public cs_fight_friend[] m_pFightFriend = new cs_fight_friend[0];
}
