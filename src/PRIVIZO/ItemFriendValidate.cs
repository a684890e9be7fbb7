using UnityEngine;

/// <summary>
/// 好友验证列表的一项: 请求加我为好友的玩家, 同意或拒绝
/// </summary>
public class ItemFriendValidate : MonoBehaviour
{
    public UILabel m_kName;
    public UILabel m_kLevel;
    public UILabel m_kCombatPower;
    public UISprite m_kHead;
    public UISprite VipMark;

    private cs_friend m_kFriend;

    public void ShowPlayerData(cs_friend friend)
    {
        m_kFriend = friend;
        m_kName.text = friend.m_szName;
        m_kLevel.text = friend.m_i32Level.ToString();
        m_kCombatPower.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "[ffff00]" + friend.m_i32CombatPower);
        m_kHead.spriteName = "module_createrole_head_" + (friend.m_u32Career + 1) + "_b";
        PlatformManager.ModifyFriendHead(VipMark, friend);
    }

    //同意
    public void Agree()
    {
        Game.NetworkRequest.RequestAgreeRequestFriend(m_kFriend.m_szName);
    }

    //拒绝
    public void Refusal()
    {
        Game.NetworkRequest.RequestRefuseRequestFriend(m_kFriend.m_szName);
    }
}
