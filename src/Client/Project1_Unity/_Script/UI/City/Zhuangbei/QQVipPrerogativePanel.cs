/*
 * Previews three QQ VIP reward items and shows the open or renew buttons that fit the player's QQ
 * VIP state. OnCreatePanel lays out three ItemIcons in a row. On each show, every slot starts with
 * a fallback item and is overridden by the first equipment reward of its matching enabled event.
 * InitLayout then toggles the four buttons from Game.PlayerData.m_qqVip. The open clicks go
 * through MSDKProxy.OpenService; on success, the VIP query JSON is stored and a platform VIP query
 * packet is sent.
 */
using System;

using UnityEngine;

public class QQVipPrerogativePanel : GamePanel
{
    /// <summary>
    /// Item, star level and fight power shown in one preview slot.
    /// </summary>
    private struct RewardItemInfo
    {
        public uint ItemID;
        public int StarLevel;
        public int FightPower;
    }

    public UIButton QQVipBtn;
    public UIButton QQSuperVipBtn;
    public UIButton QQVipRenewBtn;
    public UIButton QQSuperVipRenewBtn;

    /// <summary>
    /// Three preview icons; slot i matches entry i of the event array in OnShowPanel.
    /// </summary>
    private ItemIcons[] giftItems = new ItemIcons[3];

    protected override void OnCreatePanel()
    {
        CreateItemIcons();
    }

    protected override void OnDestroyPanel()
    {
    }

    protected override void OnShowPanel()
    {
        // Slot order: normal VIP first login, super VIP first login, then VIP renewal.
        cs_osa_info_base_panel[] osaInfo = new cs_osa_info_base_panel[]
        {
            Game.PlayerData.GetFirstEnabledOsa(BigOsaID.qq_vip_first_login),
            Game.PlayerData.GetFirstEnabledOsa(BigOsaID.qq_super_vip_first_login),
            Game.PlayerData.GetFirstEnabledOsa(BigOsaID.qq_vip_renew),
        };
        // Fallback item IDs per slot, shown with star level 2 and fight power 600 when the slot's
        // event gives no equipment.
        uint[] itemIDs = new uint[]{200, 225, 100};

        RewardItemInfo[] itemInfos = new RewardItemInfo[3];
        // Attribute array sized to every entity attribute. Only the fight power entry is set, and
        // it is overwritten on each loop pass.
        int[] attr = new int[(int)EntityAttrib.EntityAttrib_Next];

        for (int i = 0; i < itemInfos.Length; i++)
        {
            itemInfos[i] = new RewardItemInfo
            {
                ItemID =itemIDs[i],
                StarLevel = 2,
                FightPower = 600,
            };

            // May replace the ID and star level; fight power keeps its default of 600.
            GetItemID(osaInfo[i], ref itemInfos[i]);

            attr[(int)EntityAttrib.EntityAttrib_FightPower] = itemInfos[i].FightPower;
            giftItems[i].BaseItemInit(itemInfos[i].ItemID, false, 0, itemInfos[i].StarLevel, null, attr, true);
        }

        InitLayout();
    }

    private void CreateItemIcons()
    {
        UnityEngine.Object temp = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        GameObject go;
        int num = 3;
        for (int i = 0; i < 3; i++)
        {
            go = UnityEngine.Object.Instantiate(temp) as GameObject;
            go.transform.parent = transform;
            // Centres the three icons 205 apart: -205 * 2 * 0.5 + 205 * i gives x = -205, 0 and
            // 205, all at y -88.
            go.transform.localPosition = new Vector3((-205)*(num - 1)*0.5f + 205*i, -88);
            go.transform.localScale = Vector3.one;
            giftItems[i] = go.GetComponent<ItemIcons>();
            giftItems[i].Name.fontSize = 22;
            giftItems[i].Name.transform.localPosition = new Vector3(0, -55);
        }
    }

    /// <summary>
    /// Leaves itemInfo unchanged for a null or disabled event. Otherwise it scans rewards in order
    /// and takes the first item whose type is EQUIP, copying its ID and star level.
    /// </summary>
    private void GetItemID(cs_osa_info_base_panel osaBase, ref RewardItemInfo itemInfo)
    {
        if (osaBase == null || !osaBase.OsaEnabled())
        {
            return;
        }

        for (int i = 0; i < osaBase.OsaInfoBase.pReward.Length; i++)
        {
            cs_osa_reward_base reward = osaBase.OsaInfoBase.pReward[i];

            for (int j = 0; j < reward.m_u16ItemNum; j++)
            {
                if (Game.PlayerData.GetItemType(reward.m_puiItemID[j]) == ZM_ITEM_TYPE.EQUIP)
                {
                    itemInfo.ItemID = reward.m_puiItemID[j];
                    itemInfo.StarLevel = reward.m_pu16ItemStar[j];

                    return;
                }
            }
        }
    }

    private void InitLayout()
    {
        // None or unknown shows both open buttons; Normal shows only the super VIP button;
        // NormalExpired adds VIP renewal; SuperExpired shows only super renewal; Super shows none.
        switch (Game.PlayerData.m_qqVip)
        {
            case QQVipType.Normal:
                QQVipBtn.gameObject.SetActive(false);
                QQSuperVipBtn.gameObject.SetActive(true);
                QQVipRenewBtn.gameObject.SetActive(false);
                QQSuperVipRenewBtn.gameObject.SetActive(false);
                break;
            case QQVipType.Super:
                QQVipBtn.gameObject.SetActive(false);
                QQSuperVipBtn.gameObject.SetActive(false);
                QQVipRenewBtn.gameObject.SetActive(false);
                QQSuperVipRenewBtn.gameObject.SetActive(false);
                break;
            case QQVipType.NormalExpired:
                QQVipBtn.gameObject.SetActive(false);
                QQSuperVipBtn.gameObject.SetActive(true);
                QQVipRenewBtn.gameObject.SetActive(true);
                QQSuperVipRenewBtn.gameObject.SetActive(false);
                break;
            case QQVipType.SuperExpired:
                QQVipBtn.gameObject.SetActive(false);
                QQSuperVipBtn.gameObject.SetActive(false);
                QQVipRenewBtn.gameObject.SetActive(false);
                QQSuperVipRenewBtn.gameObject.SetActive(true);
                break;
            case QQVipType.None:
            default:
                QQVipBtn.gameObject.SetActive(true);
                QQSuperVipBtn.gameObject.SetActive(true);
                QQVipRenewBtn.gameObject.SetActive(false);
                QQSuperVipRenewBtn.gameObject.SetActive(false);
                break;
        }
    }

    public void OpenQQVipClick()
    {
        // Zone ID comes from the server and current role. The boolean passed to OpenService is
        // false for normal VIP and true for super VIP.
        string zoneId = MSDKProxy.GetZoneId(Game.CSStart.m_serverId, Game.CSStart.m_currentRoleId);
        MSDKProxy.OpenService(Game.CSStart.m_msdkUserInfo.loginInfo, zoneId, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.normal_vip), false, OnOpenService);
    }

    public void OpenQQSuperVipClick()
    {
        string zoneId = MSDKProxy.GetZoneId(Game.CSStart.m_serverId, Game.CSStart.m_currentRoleId);
        MSDKProxy.OpenService(Game.CSStart.m_msdkUserInfo.loginInfo, zoneId, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.super_vip), true, OnOpenService);
    }

    private void OnOpenService(MSDKDefines.OpenServiceResult result,string ret)
    {
        // Any result other than success ends here without querying.
        if (result != MSDKDefines.OpenServiceResult.Success)
        {
            return;
        }

        // The query JSON is stored on player data before the platform VIP query packet is sent.
        Game.PlayerData.m_platformQueryJson = MSDKProxy.GetQQVipQueryJson(Game.CSStart.m_msdkUserInfo.loginInfo);

        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PLATFORM_VIP_QUERY);
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
