/*
 * Fills one acquisition-path row from a path ID. The ID is looked up as a type, area and level
 * triple, and the row gets an icon plus a name label colored green when the path is open to the
 * player and red when it is not. Normal and elite levels check campaign progress and main-task
 * progress, type 7 uses a party instance name with no color, and function paths are picked out by
 * a bit pattern. An ID that fits none of these logs a message and destroys the row.
 */
using System;
using UnityEngine;

public class PathItem : MonoBehaviour
{
    public UISprite pathIcon;
    public UILabel pathNameLabel;
    uint mItemId = 0;

    int mPathId = -1;
    public int PathId
    {
        get { return mPathId; }
    }
    int mIndex = -1;
    /// <summary>
    /// These properties return what the last ShowPathDetail call stored, or -1, -1 and 0 before any
    /// call.
    /// </summary>
    public int Index { get { return mIndex; } }
    public uint ItemId
    {
        get { return mItemId; }
    }

    public void ShowPathDetail(int pathID, int index, uint itemId)
    {
        mPathId = pathID;
        mIndex = index;
        mItemId = itemId;

        // The vector's components are truncated to ints: x is the path type, y the area, and z the
        // level within that area.
        Vector3 pathIndex = dbc.m_Table.GetLevelIndexs((uint)pathID); //使用ID取得PATH类型和序号
        int type = (int)pathIndex.x;
        int area = (int)pathIndex.y;
        int currentLV = (int)pathIndex.z;

        switch (type)
        {
            case 0:
                pathIcon.spriteName = dbc.m_Table.GetNormalLevelIco((uint)pathID);
                // A normal path is open only if it passes three checks: the normal map tab's task
                // requirement, the player's campaign progress for this area and level, and the
                // level's own main-task requirement.
                bool isNormalTabOpen = true;
                //检查是否低于副本开放需求
                CitySheetFormTab tabNormal = dbc.m_uiTable.GetSheetFormTab("big_map", "big_map_normal");
                if (tabNormal != null && Game.PlayerData.m_i32MainTaskProgress < tabNormal.OpenTaskProgress)
                {
                    isNormalTabOpen = false;
                }
                if (isNormalTabOpen == true)
                {
                    //检查是否低于每章应开启级别
                    //area 低于等级就可进入
                    if (area <= Game.PlayerData.m_i32CampaignNormalProgress && currentLV <= Game.PlayerData.m_pCampaignNormal[area].m_i32LevelProgress)
                    {
                        //area 达到等级但小于主线需求开放等级
                        if (dbc.m_Table.GetLevelNormalTaskProgress((uint)area, currentLV) > Game.PlayerData.m_i32MainTaskProgress)
                        {
                            isNormalTabOpen = false;
                        }
                    }
                    else
                    {
                        isNormalTabOpen = false;
                    }
                }
                // The [rrggbb] prefix is an NGUI color tag that tints the label text.
                pathNameLabel.text = (isNormalTabOpen ? "[00ff00]" : "[ff0000]") + Game.PlayerData.InstanceLevelIndex(type, area, currentLV) + "【" + dbc.m_Table.m_csTableLevelNormal.GetName((uint)pathID) + "】";
                break;
            case 1:
                pathIcon.spriteName = dbc.m_Table.GetEliteLevelIco((uint)pathID);
                bool isEliteTabOpen = true;
                //检查是否低于副本开放需求
                CitySheetFormTab tabElite = dbc.m_uiTable.GetSheetFormTab("big_map", "big_map_elite");
                if (tabElite != null && Game.PlayerData.m_i32MainTaskProgress < tabElite.OpenTaskProgress)
                {
                    isEliteTabOpen = false;
                }
                //检查是否低于每章应开启级别
                if (isEliteTabOpen == true)
                {
                    // Elite paths skip the per-level main-task check, and || short-circuits so the
                    // per-area entry is read only when area is within elite progress.
                    if (area > Game.PlayerData.m_i32CampaignEliteProgress || currentLV > Game.PlayerData.m_pCampaignElite[area].m_i32LevelProgress)
                    {
                        isEliteTabOpen = false;
                    }
                }
                // Elite names show the level index plus one.
                pathNameLabel.text = (isEliteTabOpen ? "[00ff00]" : "[ff0000]") + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PathItem_2, (Game.PlayerData.InstanceLevelIndex(type, area, currentLV) + 1).ToString(), dbc.m_Table.m_csTableLevelElite.GetName((uint)pathID));

                break;
            case 7:
                pathIcon.spriteName = dbc.m_Table.GetLevelPartyInstanceIcon((uint)pathID);
                pathNameLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PathItem_1, dbc.m_Table.GetLevelPartyInstanceName((uint)pathID));
                break;
            default:
                // IDs whose bits under mask 0x1FF0000 equal 0x1700000 are function paths, and the
                // low byte picks the function; low bytes other than 5 and 7 set the icon but leave
                // the label unchanged.
                if ((pathID & 0x1FF0000) == 0x1700000)
                {
                    pathIcon.spriteName = dbc.m_Table.GetFunctionIcon(pathID);
                    switch (pathID & 0xFF)
                    {
                        case 5://天诛地灭
                            int tabOpenProgressAdvSearch = dbc.m_uiTable.GetTabOpenProgress("adventure", "adventure_area_search");
                            pathNameLabel.text = ((Game.PlayerData.m_i32MainTaskProgress < tabOpenProgressAdvSearch) ? "[ff0000]" : "[00ff00]") + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PathItem_god_search);
                            break;
                        case 7://锻造装备
                            int tabOpenProgressEquipLottery = dbc.m_uiTable.GetTabOpenProgress("shop", "shop_equip_lottery");
                            // A requirement of -1 counts as no requirement, so the label stays
                            // green.
                            pathNameLabel.text = ((tabOpenProgressEquipLottery != -1 && Game.PlayerData.m_i32MainTaskProgress < tabOpenProgressEquipLottery) ? "[ff0000]" : "[00ff00]") + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PathItem_equip_lottery);
                            break;
                        default:
                            break;
                    }
                    break;
                }

                // A path type that is not recognized removes the row itself.
                Debuger.Log("NO PATH ID");
                Destroy(this.gameObject);
                break;
        }
    }
}
