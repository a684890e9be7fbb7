/*
 * Lists the account's existing roles as clickable items, shows a 3D model of the selected one at
 * the scene object named RolePoint, and records its id as the current role. ShowPanel builds the
 * list from Game.PlayerData.m_RoleList and selects index 0. Each item calls SelectRole with its
 * own index string, and SelectRole rebuilds the model only when the index changes. ClosePanel
 * clears the selection and destroys the model, while CloseUI only plays the tweens back.
 * FixedUpdate keeps passing the model and its animation state name through
 * csCommon.RoleAnimationSwitch.
 */
using UnityEngine;
using System.Collections.Generic;

//角色列表面板
public class PanelRoleList : MonoBehaviour
{
    public TweenPosition tweenRoleList;
    public TweenPosition tweenRoleOperate;
    public Transform listRoot;
    public GameObject createButton;
    public UIButton m_kBtnEnterGame = null;  // 进入游戏按钮.
    public UILabel m_kEnterBtnName = null;   // 进入游戏按钮名称.
    /// <summary>
    /// Model currently shown for the selected role; ChangeRole replaces it and ClosePanel destroys
    /// it.
    /// </summary>
    GameObject selectedRole;
    Transform rolePosition;
    public List<GameObject> roles = new List<GameObject>();
    /// <summary>
    /// Animation state name of the model, seeded by ChangeRole and fed back through
    /// RoleAnimationSwitch on every physics step.
    /// </summary>
    string state = "";
    /// <summary>
    /// Index of the shown role, or -1 for none; ClosePanel resets it so that the next ShowPanel's
    /// SelectRole("0") rebuilds the model.
    /// </summary>
    int roleIndex = -1;
    public GameObject SelectedRole
    {
        get { return selectedRole; }
    }

    void Start()
    {        
        // On Android, sends ZM_CID_CLEAR_PUASH_GOD_INVITE when the device proxy reports that the
        // app was opened by that push message.
        if(config.device==DEVICE_TYPES.android)
        {
            if(DeviceProxy.IsOpenByPushMessageGodInvite())
            {
                Game.CSStart.m_csPlayer.SendPacket( ZM_CPID.ZM_CID_CLEAR_PUASH_GOD_INVITE );
            }
        }
    }

    void FixedUpdate()
    {
        state = csCommon.RoleAnimationSwitch( selectedRole, state );
    }

    public void ShowPanel()
    {
        GameUITool.EnableButton( m_kBtnEnterGame, m_kEnterBtnName,true );
        tweenRoleList.PlayForward();
        tweenRoleOperate.PlayForward();
        if ( Game.PlayerData.m_RoleList != null )
        {
            if ( Game.PlayerData.m_RoleList.m_i32RoleCount > 0 )
            {
                UpdateRoleList();
                SelectRole( "0" );
            }

            if ( Game.PlayerData.m_RoleList.m_i32RoleCount >= 3 )
            {
                createButton.SetActive( false );
            }
        }
    }

    public void ClosePanel()
    {
        roleIndex = -1;
        tweenRoleList.PlayReverse();
        tweenRoleOperate.PlayReverse();
        if ( null != selectedRole )
        {
            GameUITool.DestroyImmediate( selectedRole );
            selectedRole = null;
        }
    }

    /// <summary>
    /// Unlike ClosePanel, this keeps the model and the selected index.
    /// </summary>
    public void CloseUI()
    {
        tweenRoleList.PlayReverse();
        tweenRoleOperate.PlayReverse();
    }

    //更新角色列表
    public void UpdateRoleList()
    {
        // Old items are destroyed first so that repeated calls don't stack duplicates.
        ClearRoleList();
        for ( int i = 0; i < Game.PlayerData.m_RoleList.m_i32RoleCount; i++ )
        {
            GameObject item = Instantiate( csCommon.LoadObject( cs_asset_bundle.m_UiBundle, @"UI/UIPrefabs/RoleEnum/", "ItemRole" ) as GameObject,
                listRoot.position, listRoot.rotation ) as GameObject;
            item.transform.parent = listRoot;
            // Items stack downward 138 units apart: index 0 sits at y 0 and index 2 at y -276.
            item.transform.localPosition = new Vector3( 0, -138 * i );            
            item.transform.localScale = new Vector3( 1f, 1f, 1f );
            // The name and the callback parameter are both the index as text, so clicking an item
            // calls SelectRole("i") and selects the same slot in m_pRoleList.
            item.name = i.ToString();
            item.GetComponent<ItemRole>().ShowRoleDetail( Game.PlayerData.m_RoleList.m_pRoleList[ i ] );
            item.GetComponent<ButtonCallBack>().callBackFunction = SelectRole;
            item.GetComponent<ButtonCallBack>().parameter = i.ToString();

            roles.Add( item );
        }

        GameUITool.EnableButton( m_kBtnEnterGame, m_kEnterBtnName, true );
    }

    //清空角色列表
    void ClearRoleList()
    {
        for ( int i = 0; i < roles.Count; i++ )
        {
            GameUITool.Destroy( roles[ i ] );
            roles[ i ] = null;
        }
        roles.Clear();
    }

    //选择角色
    public void SelectRole( string parameter )
    {
        // int.Parse throws on text that is not a number, and when the index differs from roleIndex
        // it must lie within roles.
        int index = int.Parse( parameter );
        for ( int i = 0; i < roles.Count; i++ )
        {
            UIToggle toggle = roles[ i ].GetComponent<UIToggle>();
            if ( null != toggle )
            {
                bool value = ( index == i );
                // Only toggles whose state differs are written; the rest are left untouched.
                if ( value != toggle.value )
                {
                    toggle.value = value;
                }
            }
        }

        // Picking the role already shown keeps the existing model instead of rebuilding it.
        if ( roleIndex != index )
        {
            roleIndex = index;
            roles[ roleIndex ].GetComponent<UIToggle>().value = true;
            ChangeRole( Game.PlayerData.m_RoleList.m_pRoleList[ roleIndex ] );
        }
    }

    //切换角色
    void ChangeRole(cs_packet_role_base roleData)
    {
        // A null entry leaves the current model and role id unchanged.
        if ( roleData == null )
            return;
        int type = (int)roleData.m_u32Career;
        string dress = roleData.m_szDressName;
        string weapon = roleData.m_szWeaponName;
        // The RolePoint transform is looked up once and then cached.
        if ( null == rolePosition )
        {
            rolePosition = GameObject.Find( "RolePoint" ).transform;
        }
        // The previous model is destroyed before the new one is created at RolePoint, turned 180
        // degrees around Y.
        GameUITool.DestroyImmediate( selectedRole );

        selectedRole = csCommon.RoleCreate(rolePosition.position,Quaternion.Euler(0,180,0),true, (uint)type, dress,weapon, true );
        // The new model starts looping the dl-idleF state, and its audio component, if it has one,
        // is set for that state.
        state = "dl-idleF";
        selectedRole.animation.Play( state );
        selectedRole.animation[ state ].wrapMode = WrapMode.Loop;
        js_role_audio js_role = selectedRole.GetComponent<js_role_audio>();
        if ( null != js_role )
        {
            js_role.SetAudio( state );
        }
        // The chosen role's id is stored globally on Game.CSStart.
        Game.CSStart.m_currentRoleId = roleData.m_u64RoleID;
    }

    void ShowRoleDescription(float delay)
    {
    }

    public void DeleteRole()
    {
        if ( roleIndex < 0 )
        {
            return;
        }
    }
}
