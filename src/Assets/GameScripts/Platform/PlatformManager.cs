using UnityEngine;

/// <summary>
/// 平台(登录渠道)相关: 记录当前关卡(主城/战斗)的控制对象, 切换角色时重置
/// </summary>
public static class PlatformManager
{
    static MonoBehaviour mCurrentLevel = null;      // 当前关卡的控制对象(主城CityController, 战斗BattleUI), 不在关卡中时为null

    /// <summary>
    /// 清空玩家数据时重置
    /// </summary>
    public static void Initialize()
    {
        mCurrentLevel = null;
    }

    public static void OnLevelStart(MonoBehaviour level)
    {
        mCurrentLevel = level;
    }

    public static void OnLevelEnd()
    {
        mCurrentLevel = null;
    }

    /// <summary>
    /// 头像上的QQ会员标记: 自己的
    /// </summary>
    public static void ModifyMyHead(UISprite vipMark)
    {
        SetQQVipMark(vipMark, (int)Game.PlayerData.m_qqVip);
    }

    public static void ModifyOtherRoleHead(UISprite vipMark, cs_other_role_info_panel roleInfo)
    {
        SetQQVipMark(vipMark, roleInfo != null ? roleInfo.m_iQQVipType : 0);
    }

    public static void ModifyGuildMemberHead(UISprite vipMark, cs_union_member_info member)
    {
        SetQQVipMark(vipMark, member != null ? member.m_iQQVipType : 0);
    }

    public static void ModifyGuildJoinHead(UISprite vipMark, cs_union_join_info joiner)
    {
        SetQQVipMark(vipMark, joiner != null ? joiner.m_iQQVipType : 0);
    }

    public static void ModifyGiftFriendHead(UISprite vipMark, VigorGiftFromFriend friend)
    {
        SetQQVipMark(vipMark, friend != null ? friend.m_iQQVipType : 0);
    }

    /// <summary>
    /// 游戏好友: 好友记录里没有QQ会员标识, 不显示标记
    /// </summary>
    public static void ModifyFriendHead(UISprite vipMark, cs_friend friend)
    {
        SetQQVipMark(vipMark, 0);
    }

    /// <summary>
    /// 平台(QQ/微信)好友: 好友记录里没有QQ会员标识, 不显示标记
    /// </summary>
    public static void ModifyQQFriendHead(UISprite vipMark, MsdkGameFriendDetail friend)
    {
        SetQQVipMark(vipMark, 0);
    }

    // QQ会员(超级会员)在QQ登录的msdk渠道显示标记, 过期或不是会员时不显示
    static void SetQQVipMark(UISprite vipMark, int qqVipType)
    {
        if (vipMark == null)
        {
            return;
        }

        bool qqChannel = config.channel == CHANNEL_TYPES.msdk && Game.CSStart.MsdkLoginType == MSDK_LOGIN_TYPE.QQ;
        if (qqChannel && qqVipType == (int)QQVipType.Normal)
        {
            vipMark.spriteName = "common_qq_vip";
            vipMark.gameObject.SetActive(true);
        }
        else if (qqChannel && qqVipType == (int)QQVipType.Super)
        {
            vipMark.spriteName = "common_qq_svip";
            vipMark.gameObject.SetActive(true);
        }
        else
        {
            vipMark.gameObject.SetActive(false);
        }
    }
}
