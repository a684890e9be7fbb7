/*
 * Shows one guild join request as a row. Init copies the request into the labels, a career
 * portrait and a VIP mark, and keeps it so that Refusal, Agree and LookView can send requests
 * keyed by the applicant's name. ClickBtn reports the row's GameObject name through callBack.
 */
using UnityEngine;

public class GuildJoinBar : MonoBehaviour 
{
	public UILabel txtRoleName;
	public UILabel txtLevel;
	public UILabel txtForce;
	public UISprite spHead;
	public UISprite VipMark;

	public GameObject btnRefusal;
	public GameObject btnAgree;
	public Callback<string> callBack;
	
	/// <summary>
	/// This is null until Init runs, and the three request handlers read szName from it.
	/// </summary>
	private cs_union_join_info cs;

	public void Init(cs_union_join_info obj)
	{
		cs = obj;
        txtRoleName.text = cs.szName;
		txtLevel.text = cs.i32RoleLevel.ToString();

		txtForce.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "[ffff00]" + cs.i32Power);
		// Only the bits under eCareer_Mask choose the portrait. A career outside the three cases
		// leaves the sprite spHead already had.
		switch ((cs.iCareer & (int)eCareer.eCareer_Mask))
		{
		case (int)eCareer.eCareer_Warrior:
			spHead.spriteName = "module_createrole_head_1_b";
			break;
		case (int)eCareer.eCareer_Mage:
			spHead.spriteName = "module_createrole_head_2_b";
			break;
		case (int)eCareer.eCareer_Assassin:
			spHead.spriteName = "module_createrole_head_3_b";
			break;
		}

        PlatformManager.ModifyGuildJoinHead(VipMark, obj);
	}

	public void ClickBtn()
	{
		callBack(gameObject.name);
	}

	public void Refusal()
	{
		Game.NetworkRequest.RequestUnionJoin(cs.szName, ZM_UNION_OPERATE_COMMAND.ZM_GUILD_COMMAND_REFUSE);
	}
	public void Agree()
	{
		Game.NetworkRequest.RequestUnionJoin(cs.szName, ZM_UNION_OPERATE_COMMAND.ZM_GUILD_COMMAND_APPROVED);
	}
    public void LookView()
    {
        // 请求玩家详细信息
        Game.NetworkRequest.RequestPlayerDetailInfo(cs.szName);
    }
}
