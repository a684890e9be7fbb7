/// <summary>
/// 好友列表 (or the list of friend requests)
/// </summary>
public class cs_friend_panel
{
    public int m_i32Num;
    public int m_i32Max;
    public cs_friend[] m_pFriend = new cs_friend[0];
    public bool m_blAutoAccept;                 //自动通过好友申请

    /// <summary>
    /// 名字在列表中的下标, 没有返回 -1
    /// </summary>
    public int FriendIndex(string szName)
    {
        for (int i = 0; i < m_i32Num && i < m_pFriend.Length; ++i)
        {
            if (m_pFriend[i] != null && m_pFriend[i].m_szName == szName)
            {
                return i;
            }
        }
        return -1;
    }
}
