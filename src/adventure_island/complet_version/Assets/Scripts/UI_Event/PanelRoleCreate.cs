/*
 * Lets the player pick one of three careers, numbered 0 to 2, see that career's 3D model and
 * description, type a name and send a create-role request. ShowPanel selects career 0 through
 * SelectAnnie and fills the name field from the nickname or from a random name. Each Select method
 * calls ChangeRole, which rebuilds the model at RolePoint and schedules the description group to
 * appear after a delay set per career. CreateRole checks the typed name against the label's font
 * before calling Game.NetworkRequest.RequestCreateRole. career holds the current choice, with -1
 * meaning none, and ClosePanel sets it back to -1.
 */
using UnityEngine;

//创建角色面板
public class PanelRoleCreate : MonoBehaviour
{
    public TweenPosition tweenRoleSelect;
    public TweenPosition tweenRoleName;
    public GameObject backButton;
    public UIToggle[] roles;
    public string state = "";
    public GameObject selectedRole;
    private Transform rolePosition;
    public UITweenGroupControl tweenGroup;
    public UILabel roleNameLabel;
    public UILabel roleFeatureLabel;
    public UILabel roleDescriptionLabel;
    public UIInput CreateName;
    /// <summary>
    /// Current career, 0 to 2, or -1 when none is shown; the Select methods skip ChangeRole when it
    /// already matches.
    /// </summary>
    int career=-1;

    void FixedUpdate()
    {
        state = csCommon.RoleAnimationSwitch(selectedRole, state);
    }

    public void ShowPanel()
    {         
        //创建角色时,如果已经存在角色,则返回按钮可用
        if ( Game.PlayerData.m_RoleList.m_i32RoleCount == 0 )
        {
            backButton.SetActive( false );
        }
        
        tweenRoleSelect.PlayForward();
        tweenRoleName.PlayForward();
        CreateName.defaultText = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelRoleCreate_7);        

        if(config.channel==CHANNEL_TYPES.ngame)
        {
            // On the ngame channel the name input accepts at most 20 characters.
            CreateName.characterLimit=20;
        }
        // Career 0 is preselected, and because ClosePanel resets career to -1, SelectAnnie
        // rebuilds the model every time the panel reopens.
        roles[0].value = true;
        SelectAnnie();
        // A random name fills the field only when the nickname is not used.
        if ( !TryUseNickName() )
        {
            RandomName();
        }
    }

    public void ClosePanel()
    {
        career = -1;
        tweenRoleSelect.PlayReverse();
        tweenRoleName.PlayReverse();
        if(null != selectedRole )
        {
            GameUITool.DestroyImmediate( selectedRole );
            selectedRole = null;
        }
    }

    public void CloseUI()
    {
        tweenRoleSelect.PlayReverse();
        tweenRoleName.PlayReverse();
        tweenGroup.Disappear();
    }

    public void SelectAnnie()
    {
        if(0==career)
        {
            return;
        }
        ChangeRole(0);
    }

    public void SelectYao()
    {
        if(1==career)
        {
            return;
        }
        ChangeRole(1);
    }

    public void SelectTianLing()
    {
        if(2==career)
        {
            return;
        }
        ChangeRole( 2 );
    }

    void ChangeRole(int type)
    {
        // The description group is hidden at once; ShowRoleDescription shows it again after the
        // career's delay.
        tweenGroup.Disappear();

        career = type;
        string dress = string.Empty;
        string weapon = string.Empty;
        float delayTime = 0;
        // Each career maps to its dress, weapon and description delay. For example, career 1 uses
        // role2-tz1, role2-weapon1 and 4.4 seconds. Any other value leaves both names empty and
        // the delay at 0.
        switch(career)
        {
            case 0:
                dress = "role1-tz1";
                weapon = "role1-weapon1";
                delayTime = 3f;
                break;
            case 1:
                dress = "role2-tz1";
                weapon = "role2-weapon1";
                delayTime = 4.4f;
                break;
            case 2:
                dress = "role3-tz1";
                weapon = "role3-weapon1";
                delayTime = 4.2f;
                break;
        }
        if ( null == rolePosition )
        {
            rolePosition = GameObject.Find( "RolePoint" ).transform;
        }
        // The old model is destroyed before the new one is built, turned 180 degrees around Y and
        // looping dl-idleF with matching audio.
        GameUITool.DestroyImmediate( selectedRole );
        selectedRole = csCommon.RoleCreate(rolePosition.position,Quaternion.Euler(0f,180f,0f),true, (uint)career, dress,weapon,true);
        state = "dl-idleF";
        selectedRole.animation.Play( state );
        selectedRole.animation[ state ].wrapMode = WrapMode.Loop;
        js_role_audio js_role = selectedRole.GetComponent<js_role_audio>();
        if ( null != js_role )
        {
            js_role.SetAudio( state );
        }
        ShowRoleDescription( delayTime );                             
    }

    void ShowRoleDescription(float delay)
    {        
        // The feature text comes from the table by career, and the description format takes the
        // career's name from the table as its argument.
        tweenGroup.Appear( delay );
        roleFeatureLabel.text = dbc.m_Table.GetMainCharFeatureDesc( (uint)career );
        switch ( career )
        {
            case 0:
                roleDescriptionLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelRoleCreate_1, dbc.m_Table.GetMainCharName( (uint)career ));
                break;
            case 1:
                roleDescriptionLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelRoleCreate_2, dbc.m_Table.GetMainCharName( (uint)career ));
                break;
            case 2:
                roleDescriptionLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelRoleCreate_3, dbc.m_Table.GetMainCharName( (uint)career ));
                break;
        }
        // If the description label has a LabelAdapt, it is asked to readjust after the text
        // changes.
        LabelAdapt adapt = roleDescriptionLabel.GetComponent<LabelAdapt>();
        if ( null != adapt )
        {
            adapt.AdaptBack();
        }
    }

    public void CreateRole()
    {
        string name = CreateName.value;
        // Empty input, or input equal to the PanelRoleCreate_4 text, is rejected with a warning.
        if (string.IsNullOrEmpty(name) || name == Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelRoleCreate_4))
        {
            UI.PromptUI.ShowWarning( Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelRoleCreate_5));
            return;
        }

        // Names containing an ASCII space, '|', a full-width space or a full-width '｜' are
        // rejected.
        if (name.IndexOf(' ') > -1 || name.IndexOf('|') > -1 || name.IndexOf('　') > -1 || name.IndexOf('｜') > -1)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelRoleCreate_6));
            return;
        }

        // The label is refreshed, and its text is processed when it has a font, before the glyph
        // loop that reads NGUIText.finalSize and NGUIText.fontStyle.
        CreateName.label.MarkAsChanged();
        if (null != CreateName.label.ambigiousFont)
        {
            CreateName.label.ProcessText();
        }

        int len = name.Length;
        int char_id = 0;
        CharacterInfo ch;

        // Every character must have a glyph of non-zero width in the label's TrueType font at that
        // size and style. The first character that fails stops the method with a warning, and no
        // request is sent.
        for (int i = 0; i < len;i++ )
        {
            char_id = name[i];
            bool found = CreateName.label.trueTypeFont.GetCharacterInfo((char)char_id, out ch, NGUIText.finalSize, NGUIText.fontStyle);
            
            if (!found)
            {
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelRoleCreate_6));
                return;
            }

            if (0 == ch.width)
            {
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelRoleCreate_6));
                return;
            }
        }

        // The request sends the raw input value, the constant 0 and the current career.
        Game.NetworkRequest.RequestCreateRole( CreateName.value, 0, career );
    }

    public void RandomName()
    {
        // The name is a last-name entry followed by optional second and first entries, and any
        // entry that is null or the text NULL is skipped. For example, a second entry of NULL and
        // a first entry of X give the last name plus X.
        string lastName = dbc.m_TableRandomName.m_pszLastName[ Random.Range( 0, dbc.m_TableRandomName.m_pszLastName.Length - 1 ) ];
        string firstAndSecondName = string.Empty;
        string skey = null;
        skey = dbc.m_TableRandomName.m_pszSecondName[ Random.Range( 0, dbc.m_TableRandomName.m_pszSecondName.Length - 1 ) ];
        if ( skey != null && skey != "NULL" )
        {
            firstAndSecondName = skey;
        }
        skey = dbc.m_TableRandomName.m_pszFirstName[ Random.Range( 0, dbc.m_TableRandomName.m_pszFirstName.Length - 1 ) ];
        if ( skey != null && skey != "NULL" )
        {
            firstAndSecondName += skey;
        }       
        CreateName.value = lastName + firstAndSecondName;
    }

    private bool TryUseNickName()
    {
        //是否使用昵称
        if ( !config.use_nick_name )
        {
            return false;
        }

        //判断是否是腾讯
        if ( config.channel != CHANNEL_TYPES.msdk )
        {
            return false;
        }

        //没有角色时候才使用，如果已经创建过角色,则跳过
        if ( Game.PlayerData.m_RoleList.m_i32RoleCount > 0 )
        {
            return false;
        }

        // The nickname must be non-empty; a missing or empty one falls back to RandomName.
        if ( null == Game.CSStart.m_msdkUserInfo.nick_name || Game.CSStart.m_msdkUserInfo.nick_name.Length <= 0 )
        {
            return false;
        }

        //最多6个字符
        string newyc = Game.CSStart.m_msdkUserInfo.nick_name;
        char[] chlistyc = Game.CSStart.m_msdkUserInfo.nick_name.ToCharArray();
        // Longer nicknames keep only their first six chars, so a nine-character nickname becomes
        // its first six.
        if ( chlistyc.Length > 6 )
        {
            newyc = string.Empty;
            for ( int i = 0; i < 6; i++ )
            {
                newyc += chlistyc[ i ];
            }
        }

        CreateName.value = newyc;
        // Returning true tells ShowPanel not to overwrite the field with a random name.
        return true;
    }
}
