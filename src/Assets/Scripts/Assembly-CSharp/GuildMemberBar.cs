/// <summary>
/// Fills one roster row from a cs_union_member_info and carries that row's guild management
/// actions. Init stores the record and ItemUpdate renders it: the position title, head sprite,
/// level, power, contribution, online status, and which management buttons show. Button visibility
/// depends on both the viewing player's m_i16UnionPosition and the row's position. The action
/// methods send network requests named after this row's member, and Transfer first asks for
/// confirmation.
/// </summary>
public class GuildMemberBar : UnityEngine.MonoBehaviour
{
	public UILabel txtRoleName;

	public UILabel txtPosition;

	public UILabel txtLevel;

	public UILabel txtForce;

	public UILabel txtContribution;

	public UILabel m_kOfflineTime;

	public UISprite spHead;

	public UISprite VipMark;

	public UnityEngine.GameObject btnDemotion;

	public UnityEngine.GameObject btnTransfer;

	public UnityEngine.GameObject btnExcluding;

	public UnityEngine.GameObject btnPromoted;

	private cs_union_member_info cs;

	public void Init(cs_union_member_info obj)
	{
		cs = obj;
		txtRoleName.text = cs.szName;
		ItemUpdate();
	}

	public void ItemUpdate()
	{
		// Positions 0, 1 and 2 get their own titles; any other value shows the plain member title.
		switch (cs.i32Position)
		{
		case 0:
			txtPosition.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_president);
			break;
		case 1:
			txtPosition.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_vice_president);
			break;
		case 2:
			txtPosition.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_knight);
			break;
		default:
			txtPosition.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_member);
			break;
		}
		// The masked value picks the head sprite; results other than 0, 1 and 2 leave the sprite
		// as it was.
		switch (cs.iCareer & 4095)
		{
		case 0:
			spHead.spriteName = "module_createrole_head_1_b";
			break;
		case 1:
			spHead.spriteName = "module_createrole_head_2_b";
			break;
		case 2:
			spHead.spriteName = "module_createrole_head_3_b";
			break;
		}
		txtLevel.text = cs.i32RoleLevel.ToString();
		txtForce.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "[ffff00]" + cs.i32Power);
		txtContribution.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildMemBar_Donate, "[ffff00]" + cs.i32TotalContribution);
		if (Game.PlayerData.m_i16UnionPosition == 0)
		{
			// Viewer at position 0: nothing on a position-0 row, transfer and demotion on
			// position-1 rows, expel and promote on all other rows.
			if (cs.i32Position == 0)
			{
				btnTransfer.SetActive(false);
				btnDemotion.SetActive(false);
				btnExcluding.SetActive(false);
				btnPromoted.SetActive(false);
			}
			else if (cs.i32Position == 1)
			{
				btnTransfer.SetActive(true);
				btnDemotion.SetActive(true);
				btnExcluding.SetActive(false);
				btnPromoted.SetActive(false);
			}
			else
			{
				btnTransfer.SetActive(false);
				btnDemotion.SetActive(false);
				btnExcluding.SetActive(true);
				btnPromoted.SetActive(true);
			}
		}
		else if (Game.PlayerData.m_i16UnionPosition == 1)
		{
			// Viewer at position 1: only expel, and only on rows whose position is neither 0 nor
			// 1.
			btnTransfer.SetActive(false);
			btnDemotion.SetActive(false);
			btnPromoted.SetActive(false);
			btnExcluding.SetActive(cs.i32Position != 0 && 1 != cs.i32Position);
		}
		else
		{
			// Every other viewer sees no management buttons.
			btnTransfer.SetActive(false);
			btnDemotion.SetActive(false);
			btnExcluding.SetActive(false);
			btnPromoted.SetActive(false);
		}
		if (cs.blOnline)
		{
			m_kOfflineTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.on_line);
		}
		else if (cs.m_uiOfflineTime > 0)
		{
			// Current server time as a date counted in seconds from 1970, shifted by the
			// configured time-zone offset.
			System.DateTime dateTime = System.DateTime.Parse("1970-01-01 00:00:00").AddSeconds((long)(ulong)Game.PlayerData.GetServerUtc() + Game.PlayerData.m_csServerConfig.m_iTimeZoneOff);
			// Days are whole 86400-second blocks of m_uiOfflineTime minus seconds since that day's
			// midnight: 200000 at 07:33:20 (27200 s) gives 172800, so 2 days.
			int num = (int)((double)cs.m_uiOfflineTime - dateTime.TimeOfDay.TotalSeconds);
			int num2 = num / 86400;
			// Below the configured alert threshold only the generic offline text shows.
			if (num2 >= Game.PlayerData.m_csServerConfig.m_u16OfflineTimeAlert)
			{
				m_kOfflineTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.off_line_day, num2.ToString());
			}
			else
			{
				m_kOfflineTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.off_line);
			}
		}
		else
		{
			m_kOfflineTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.off_line);
		}
		PlatformManager.ModifyGuildMemberHead(VipMark, cs);
	}

	public void Demotion()
	{
		Game.NetworkRequest.RequestUnionExpelVicePresident(cs.szName);
	}

	public void Excluding()
	{
		Game.NetworkRequest.RequestUnionExpelMember(cs.szName);
	}

	public void Promoted()
	{
		Game.NetworkRequest.RequestUnionAppointVicePresident(cs.szName);
	}

	public void Transfer()
	{
		// The request is sent only from the confirm callback; cancelling sends nothing.
		UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_president_transfer), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_president_transfer_tips, cs.szName), delegate
		{
			Game.NetworkRequest.RequestUnionAppointPresident(cs.szName);
		}, null, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel));
	}

	public void LookView()
	{
		// No detail request is made for the player's own row.
		if (cs.szName != Game.PlayerData.m_szRoleName)
		{
			Game.NetworkRequest.RequestPlayerDetailInfo(cs.szName);
		}
	}
}
