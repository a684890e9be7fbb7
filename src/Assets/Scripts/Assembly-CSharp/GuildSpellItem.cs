/// <summary>
/// Renders one guild spell from the dbc.m_TableUnion tables and the player's spell levels, and
/// sends the upgrade request when clicked. Init stores the spell index, and GuildSpellItemUpdate
/// picks one of four states: locked by guild level, unlearned, at the current level cap, or
/// upgradable. The level cap comes from SpellUpperLimits indexed by guild level minus one.
/// ItemClick repeats the guild-level and cost checks before calling RequestUnionUpSkill.
/// </summary>
public class GuildSpellItem : UnityEngine.MonoBehaviour
{
	public UILabel m_kItemName;

	public UILabel m_kItemDesc0;

	public UILabel m_kItemDesc1;

	public UISprite m_kIcon;

	public UILabel m_kLabelDesc;

	public UILabel m_kItemAttr;

	public UILabel m_kItemConsume;

	public UIButton m_kButton;

	public UILabel m_kBtnName;

	public UILabel m_kLabelLevel;

	private int m_iIndex;

	public void Init(int iIndex)
	{
		m_iIndex = iIndex;
		GuildSpellItemUpdate();
	}

	public void GuildSpellItemUpdate()
	{
		// Cap for the current guild level; the table holds guild level 1 at index 0.
		int num = dbc.m_TableUnion.SpellUpperLimits[Game.PlayerData.m_UnionInfo.i32Level - 1];
		// Current level of this spell; the m_pEffect entry at this level supplies both the
		// displayed cost and the cost ItemClick checks.
		int num2 = Game.PlayerData.GuildSpellLevels[m_iIndex];
		m_kItemName.text = dbc.m_TableUnion.m_pSkills[m_iIndex].m_szSkillName;
		m_kIcon.spriteName = dbc.m_TableUnion.m_pSkills[m_iIndex].m_szSkillIcon;
		// Locked: shows the cap the spell will have at its required guild level, with the button
		// disabled.
		if (Game.PlayerData.m_UnionInfo.i32Level < dbc.m_TableUnion.m_pSkills[m_iIndex].m_i32NeedGuildLevel)
		{
			num = dbc.m_TableUnion.SpellUpperLimits[dbc.m_TableUnion.m_pSkills[m_iIndex].m_i32NeedGuildLevel - 1];
			m_kLabelDesc.gameObject.SetActive(true);
			m_kItemAttr.text = GetGuildSpellDesc(num2);
			m_kItemConsume.text = "[ffff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_level_open, dbc.m_TableUnion.m_pSkills[m_iIndex].m_i32NeedGuildLevel.ToString());
			GameUITool.EnableButton(m_kButton, m_kBtnName, false);
			m_kButton.gameObject.SetActive(true);
		}
		else if (num2 == 0)
		{
			// Unlearned (level 0): shows the cost from effect 0 and enables the button.
			m_kLabelDesc.gameObject.SetActive(true);
			m_kItemAttr.text = GetGuildSpellDesc(num2);
			m_kItemConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_consume_contribution, dbc.m_TableUnion.m_pSkills[m_iIndex].m_pEffect[num2].m_i32SkillPointsCost.ToString());
			GameUITool.EnableButton(m_kButton, m_kBtnName, true);
			m_kButton.gameObject.SetActive(true);
		}
		else if (num2 >= num)
		{
			// At the cap: limits {3, 5, 8}, guild level 2 and spell level 5 give cap 5, and the
			// later 8 means a hint with a disabled button; with no larger cap ahead, max level
			// shows and the button is hidden.
			if (CanRaiseSpellLevelLimit(num))
			{
				m_kLabelDesc.gameObject.SetActive(true);
				m_kItemAttr.text = GetGuildSpellDesc(num2);
				m_kItemConsume.text = "[ffff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_spell_desc);
				GameUITool.EnableButton(m_kButton, m_kBtnName, false);
				m_kButton.gameObject.SetActive(true);
			}
			else
			{
				m_kLabelDesc.gameObject.SetActive(false);
				m_kItemAttr.text = string.Empty;
				m_kItemConsume.text = "[ffff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.reached_max_level);
				m_kButton.gameObject.SetActive(false);
			}
		}
		else
		{
			// Below the cap: shows the cost for the current level and enables the button.
			m_kLabelDesc.gameObject.SetActive(true);
			m_kItemAttr.text = GetGuildSpellDesc(num2);
			m_kItemConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_consume_contribution, dbc.m_TableUnion.m_pSkills[m_iIndex].m_pEffect[num2].m_i32SkillPointsCost.ToString());
			GameUITool.EnableButton(m_kButton, m_kBtnName, true);
			m_kButton.gameObject.SetActive(true);
		}
		// Reads as level/cap, for example 5/5.
		m_kItemDesc0.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_spell_level) + ":" + num2 + "/" + num;
	}

	private bool CanRaiseSpellLevelLimit(int curLimit)
	{
		// Scans from the current guild level's entry to the end of the table for any larger cap.
		for (int i = Game.PlayerData.m_UnionInfo.i32Level - 1; i < dbc.m_TableUnion.SpellUpperLimits.Length; i++)
		{
			if (dbc.m_TableUnion.SpellUpperLimits[i] > curLimit)
			{
				return true;
			}
		}
		return false;
	}

	private string GetGuildSpellType(int iLevel)
	{
		if (iLevel < 0 || iLevel > dbc.m_TableUnion.m_pSkills[m_iIndex].m_i32MaxLevel)
		{
			return "none";
		}
		string text = "none";
		// Collects the names of attributes with positive values at this level, up to index 20,
		// joined by the ideographic comma; if none qualify the result is "none".
		for (int i = 0; i < dbc.m_TableUnion.m_pSkills[m_iIndex].m_pEffect[iLevel].m_pBattleAttr.Length && i <= 20; i++)
		{
			if (dbc.m_TableUnion.m_pSkills[m_iIndex].m_pEffect[iLevel].m_pBattleAttr[i] <= 0)
			{
				continue;
			}
			if ("none" == text)
			{
				text = dbc.m_Table.GetNameBattleAttrAreaName((uint)i);
			}
			else
			{
				text = text + "\u3001" + dbc.m_Table.GetNameBattleAttrAreaName((uint)i);
			}
		}
		return text;
	}

	private string GetGuildSpellDesc(int iLevel)
	{
		// Levels outside 0 to the spell's maximum, and an empty attribute description, both give
		// "none".
		if (iLevel < 0 || iLevel > dbc.m_TableUnion.m_pSkills[m_iIndex].m_i32MaxLevel)
		{
			return "none";
		}
		string attrDesc = ConvertString.GetAttrDesc(dbc.m_TableUnion.m_pSkills[m_iIndex].m_pEffect[iLevel].m_pBattleAttr, "+");
		if (string.IsNullOrEmpty(attrDesc))
		{
			return "none";
		}
		return attrDesc;
	}

	public void ItemClick()
	{
		int num = Game.PlayerData.GuildSpellLevels[m_iIndex];
		// Checks run in order: guild level first, then spell points against the same cost the item
		// shows, then the request.
		if (dbc.m_TableUnion.m_pSkills[m_iIndex].m_i32NeedGuildLevel > Game.PlayerData.m_UnionInfo.i32Level)
		{
			UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.guild_level_lack));
		}
		else if (dbc.m_TableUnion.m_pSkills[m_iIndex].m_pEffect[num].m_i32SkillPointsCost > Game.PlayerData.m_i32GuildSpellPoint)
		{
			UI.PromptUI.ShowPopupPanel(PopupType.CONSORTIA_CONTRIBUTE_NOTENOUGH);
		}
		else
		{
			Game.NetworkRequest.RequestUnionUpSkill(m_iIndex);
		}
	}
}
