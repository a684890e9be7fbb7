/*
 * Fills one role list item. The career picks the head sprites (career 0 uses
 * module_createrole_head_1_a and _1_b), and the level and name go to the labels.
 */
using UnityEngine;

public class ItemRole : MonoBehaviour
{
    public UISprite roleIcon;
    public UISprite roleCheckMark;
    public UILabel roleLevelLabel;
    public UILabel roleNameLabel;

    public void ShowRoleDetail(cs_packet_role_base roleData)
    {
        roleIcon.spriteName = "module_createrole_head_" + (roleData.m_u32Career + 1) + "_a";
        roleCheckMark.spriteName = "module_createrole_head_" + (roleData.m_u32Career + 1) + "_b";
        roleLevelLabel.text = roleData.m_i32RoleLevel.ToString();
        roleNameLabel.text = roleData.m_pszName;
    }
}
