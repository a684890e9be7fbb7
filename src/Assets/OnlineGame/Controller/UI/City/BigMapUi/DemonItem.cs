/*
 * Shows one demon entry on the big map: Init fills the labels from a cs_god_level_base, picks the
 * button text and friend point cost from m_operateType, and starts a countdown for every operation
 * type except GetReward and Detail. Update advances that countdown one second at a time.
 * DemonGodClick turns the button text back into an action, copies the data into
 * BattleDataInfo.evilown and sends the matching request or opens the invite panel.
 * CheckFriendPoint guards the actions that cost friend points.
 */
using System;
using System.Collections;
using UnityEngine;

public class DemonItem : MonoBehaviour
{
    public UILabel m_kBtnName;  //按钮名字
    public GameObject evilkilledflag;  //恶魔被杀光
    public UISprite m_kDemonGodAvatar;  //恶魔女神头像
    public UILabel m_kDemonGodName;  //恶魔女神名字
    public UILabel m_kDemonGodHP;  //恶魔女神hp值
    public UILabel m_kDemonGodFinder;  //恶魔女神首位杀死者
    public UILabel m_kSelfDemage;  //恶魔女神自己的积分
    public UILabel m_kRewardDeadline;
    public UILabel m_kAttackedCount;  //恶魔女神被攻击次数
    public UILabel m_kAttackingPlayer;  //正在攻击的玩家
    public UILabel m_kFriendPointConsume;  //好友点数消耗
    public UILabel m_kDomonGodLevel;  //怪兽等级
    public UISprite pic_changeevil_hpbar;  //怪兽hp值
    public GameObject evilunkill;  //后排的量怪兽
    public GameObject HaveBeenInvite;//已经被击杀者邀请过一次
    public GameObject IsOwnFinder;//是击杀者判断标志

    /// <summary>
    /// Seconds between countdown ticks.
    /// </summary>
    private float timeRate = 1f;
    /// <summary>
    /// Time.time at which the next second is counted; Init does not reset it, so the first tick can
    /// come on the first frame.
    /// </summary>
    private float nextTime = 1.0f;
    /// <summary>
    /// Whole seconds counted since the countdown started.
    /// </summary>
    private int sec = 0;
    /// <summary>
    /// Seconds left when Init ran.
    /// </summary>
    private int inittime;
    /// <summary>
    /// Nonzero while the countdown is running.
    /// </summary>
    private int starttime = 0;
    private int lefttime = 0;
    private cs_god_level_base evildata = null;
    private int nowtime = 0;
    private int endtiem = 0;
    private int barscale = 0;


    void Update()
    {
        // Does nothing until Init starts a countdown, and again once it has reached zero.
        if (starttime == 0) return;
        if (Time.time > nextTime)
        {
            nextTime = Time.time + timeRate;
            sec++;
        }
        // Example: inittime 90 after 30 ticks gives 60; once sec passes inittime, the value is
        // clamped to 0 and the countdown stops, leaving 0 on screen.
        lefttime = inittime - sec;
        if (lefttime < 0)
        {
            lefttime = 0;
            sec = 0;
            starttime = 0;
        }
        m_kRewardDeadline.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.goddess_disappear_time, ConvertString.TotalTimeString(lefttime));
    }

    /// <summary>
    /// 初始化 恶魔
    /// </summary>
    /// <param name="p_data">cs_god_level_base</param>
    public void Init(cs_god_level_base p_data)
    {
        evildata = p_data;

        // Hidden by default; shown below only for GetReward or Detail while HP remains.
        evilunkill.SetActive(false);

        // Type 0 uses the goddess name table and one avatar sprite; every other type uses the god
        // name table and the other sprite.
        if (p_data.m_u16DemonGodType == 0)
        {
            m_kDemonGodAvatar.spriteName = "MS2";
            m_kDemonGodName.text = dbc.m_Table.GetLevelGoddessName((uint)p_data.m_i32LevelProgress);
        }
        else
        {
            m_kDemonGodAvatar.spriteName = "MS1";
            m_kDemonGodName.text = dbc.m_Table.GetLevelGodName((uint)p_data.m_i32LevelProgress);
        }

        if (p_data.m_szFinder == Game.PlayerData.m_szRoleName)
        {
            // The player's own name is prefixed with NGUI colour markup.
            m_kDemonGodFinder.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.goddess_finder, "[00ff00]" + p_data.m_szFinder);
        }
        else
        {
            
            m_kDemonGodFinder.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.goddess_finder, p_data.m_szFinder);
        }

        m_kDemonGodHP.text = p_data.m_i32CurrHp + "/" + p_data.m_i32MaxHp;
        m_kAttackedCount.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.goddess_number_of_attacks,p_data.m_i32TotalAttackNum.ToString());
        // The float cast avoids integer division; 250 of 1000 HP gives a fill of 0.25.
        pic_changeevil_hpbar.fillAmount = p_data.m_i32CurrHp /(float) p_data.m_i32MaxHp;
        m_kDomonGodLevel.text = p_data.m_i32LevelProgress.ToString();
        // Both times are cut to int seconds; their difference becomes the countdown length below.
        nowtime = (int)Game.PlayerData.GetServerUtc();
        endtiem = (int)(p_data.m_u32EndTime);

        //正在攻击者
        SetCurAttackText(p_data);
        //被击杀的标志
        SetKilledFlag(p_data);
        //设置玩家正在攻击者
        SetPlayerAttacking(p_data);
        //设置按钮处理业务
        switch (p_data.m_operateType)
        {
            case DemonGodOperateType.GetReward:
                m_kBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.get_reward);
                // A cost is shown only for non-zero demon types: the finder pays 0 and others pay
                // m_i32FiendPointCostGetReward; for type 0 the text is set to "0" but its
                // visibility is left unchanged.
                if (p_data.m_u16DemonGodType != 0)
                {
                    if (p_data.m_szFinder == Game.PlayerData.m_szRoleName)
                    {
                        m_kFriendPointConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.demonoItem_consume_friend_point, "0");
                        m_kFriendPointConsume.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_kFriendPointConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.demonoItem_consume_friend_point, Game.PlayerData.m_csServerConfig.m_i32FiendPointCostGetReward.ToString());
                        m_kFriendPointConsume.gameObject.SetActive(true);
                    }
                }
                else
                {
                    m_kFriendPointConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.demonoItem_consume_friend_point, "0");
                }
                break;
            case DemonGodOperateType.InviteFight:
                m_kBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.demonoItem_invite_friend);//邀请好友
                break;
            case DemonGodOperateType.Fight:
                m_kBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.goddessitem_fight);//挑战
                break;
            case DemonGodOperateType.HaveBeenInvite:
                // This row then offers no action, because the button's parent is hidden.
                HaveBeenInvite.SetActive(true);
                m_kBtnName.transform.parent.gameObject.SetActive(false);
                break;
            case DemonGodOperateType.FightAgain:
                m_kBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.goddessitem_fight_again);//再次挑战
                if (p_data.m_u16DemonGodType != 0)
                {
                    if (p_data.m_szFinder == Game.PlayerData.m_szRoleName)
                    {
                        m_kFriendPointConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.demonoItem_consume_friend_point, "0");
                        m_kFriendPointConsume.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_kFriendPointConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.demonoItem_consume_friend_point, Game.PlayerData.m_csServerConfig.m_i32FightGodAgainFriendPointCost.ToString());
                        m_kFriendPointConsume.gameObject.SetActive(true);
                    }
                }
                else
                {
                    m_kFriendPointConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.demonoItem_consume_friend_point, "0");
                }
                break;
            // Covers Detail and any other operation type.
            default:
                m_kBtnName.text =Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.goddess_detail);//详情
                break;
        }

        //根据类型显示不同的ui  领取时显示领取时显示时间长度否则显示时间
        if (p_data.m_operateType == DemonGodOperateType.GetReward || p_data.m_operateType == DemonGodOperateType.Detail)
        {
            if (p_data.m_operateType == DemonGodOperateType.GetReward)
            {
                // Reward limit is the server seconds count since 1970 plus the server time zone
                // offset, shown as a short date.
                DateTime datatime = DateTime.Parse("1970-01-01 00:00:00").AddSeconds((long)(Game.PlayerData.m_csServerConfig.m_iTimeZoneOff + p_data.m_u32GetRewardTime));
                string attendTime = datatime.ToShortDateString();
                m_kRewardDeadline.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.get_reward_time_limit,attendTime);

                if (p_data.m_i32CurrHp > 0)
                {
                    evilunkill.SetActive(true);
                }
            }
            else
            {
                m_kRewardDeadline.text = string.Empty;
                if (p_data.m_i32CurrHp > 0)
                {
                    evilunkill.SetActive(true);
                }
            }
        }
        else
        {
            // Example: an end time 1000 seconds after server now starts a countdown of 1000.
            inittime = endtiem - nowtime;

            starttime = 1;

            m_kRewardDeadline.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.goddess_disappear_time,ConvertString.TotalTimeString(inittime));
        }
    }

    /// <summary>
    /// 设置当前正在攻击列表
    /// </summary>
    /// <param name="p_data"></param>
    private void SetCurAttackText(cs_god_level_base p_data)
    {
        // Hides the label whatever the data holds.
        m_kAttackingPlayer.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置被击杀的图片
    /// </summary>
    /// <param name="p_data"></param>
    private void SetKilledFlag(cs_god_level_base p_data)
    {
        // The flag shows when HP is zero or below.
        evilkilledflag.SetActive(p_data.m_i32CurrHp <= 0);
    }

    /// <summary>
    /// 隐藏正在攻击的玩家
    /// </summary>
    /// <param name="p_data"></param>
    private void SetPlayerAttacking(cs_god_level_base p_data)
    {
        m_kAttackingPlayer.gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    public void DemonGodClick()
    {
        // The action is chosen by comparing the button's current localized text with each label,
        // so the text Init set decides what a click does; Detail maps to 3, which no case below
        // handles.
        int typenum = 0;
        if (m_kBtnName.text.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.get_reward)))
        {
            typenum = 0;
        }
        else if (m_kBtnName.text.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.goddessitem_fight)))
        {
            typenum = 1;
        }
        else if (m_kBtnName.text.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.goddessitem_fight_again)))
        {
            typenum = 2;
        }
        else if (m_kBtnName.text.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.goddess_detail)))
        {
            typenum = 3;
        }
        else if (m_kBtnName.text.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.demonoItem_invite_friend)))
        {
            typenum = 4;
        }
        switch (typenum)
        {
            //领取奖励
            case 0:
                {
                    // The finder claims without a point check; anyone else must hold
                    // m_i32FiendPointCostGetReward points.
                    if (evildata.m_szFinder == Game.PlayerData.m_szRoleName)
                    {
                        GetEvilBonus();
                    }
                    else if (CheckFriendPoint(Game.PlayerData.m_csServerConfig.m_i32FiendPointCostGetReward))
                    {
                        GetEvilBonus();
                    }
                    break;
                }
            //开始挑战恶魔
            case 1:
                {
                    // A copy of this entry goes into evilown before the battle request.
                    BattleDataInfo.evilown = evildata.Clone() as cs_god_level_base;
                    Game.NetworkRequest.RequestBattleEvil();
                    break;
                }
            //再次挑战
            case 2:
                {
                    // evilown is replaced even if the point check below fails.
                    BattleDataInfo.evilown = evildata.Clone() as cs_god_level_base;

                    if (CheckFriendPoint(Game.PlayerData.m_csServerConfig.m_i32FightGodAgainFriendPointCost))
                    {
                        Game.NetworkRequest.RequestBattleEvil();
                    }
                    break;
                }
            //邀请挑战
            case 4:
                {
                    BattleDataInfo.evilown = evildata.Clone() as cs_god_level_base;
                    // The invite panel's LoadFriendList reads evilown to filter friends.
                    GameUI.OpenPanel("demon_invite_friend");
                    break;
                }
        }
    }

    /// <summary>
    /// 领取恶魔奖励
    /// </summary>
    void GetEvilBonus()
    {
        BattleDataInfo.evilown = evildata.Clone() as cs_god_level_base;
        Game.NetworkRequest.RequestTakeEvilBonus();
    }

    /// <summary>
    /// 检查好友点数是否够用
    /// </summary>
    /// <param name="_requireFriendPoint"></param>
    /// <returns></returns>
    private bool CheckFriendPoint(int _requireFriendPoint)
    {
        // Only a shortfall fails, so holding exactly the 10 points needed for a cost of 10 passes;
        // the finder gets the plain popup, and anyone else gets one that carries the finder's
        // name.
        if (_requireFriendPoint > Game.PlayerData.m_i32FriendPoint)
        {
            if (evildata.m_szFinder == Game.PlayerData.m_szRoleName)
            {
                UI.PromptUI.ShowPopupPanel(PopupType.FRIEND_POINT_LACK);
            }
            else
            {
                ArrayList tmpInfo = new ArrayList();
                tmpInfo.Add(evildata.m_szFinder);
                UI.PromptUI.ShowPopupPanel(PopupType.FRIEND_POINT_LACK, tmpInfo);
            } 
            return false;
        }
        return true;
    }
}
