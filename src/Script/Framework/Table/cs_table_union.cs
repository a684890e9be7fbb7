using System;
using System.Collections.Generic;

//公会表 (the guild levels and the guild spells)
//dbc_guild_level (read by cs_dbc_decoder): u16 row count, u32 first id, then one row per guild level from 1:
//  u32 spellUpperLimit (the highest level a guild spell can reach at that guild level)
//dbc_guild_spell: u16 row count, u32 first id, then one row per spell and level:
//  u8 spellIndex, u8 level, string name, string icon, u8 needGuildLevel, u32 skillPointsCost,
//  u8 attrCount, attrCount x u32 battle attribute (by attribute index)
//  (name, icon and needGuildLevel are the spell's; the highest level given is its m_i32MaxLevel)
public class cs_table_union
{
    public int m_i32MaxUnionLevel;              //公会最高等级
    public int[] SpellUpperLimits;              //[公会等级 - 1]: 技能等级上限
    public cs_table_union_skill[] m_pSkills;    //公会技能

    public cs_table_union()
    {
        cs_dbc_decoder pLevelTable = new cs_dbc_decoder("dbc_guild_level");
        UInt32 uiRow = pLevelTable.DecodePacketU16();
        pLevelTable.DecodePacketU32();

        m_i32MaxUnionLevel = (int)uiRow;
        SpellUpperLimits = new int[uiRow];
        for (UInt32 i = 0; i < uiRow; i++)
        {
            SpellUpperLimits[i] = (int)pLevelTable.DecodePacketU32();
        }

        cs_dbc_decoder pSpellTable = new cs_dbc_decoder("dbc_guild_spell");
        uiRow = pSpellTable.DecodePacketU16();
        pSpellTable.DecodePacketU32();

        List<cs_table_union_skill> skills = new List<cs_table_union_skill>();
        List<Dictionary<int, cs_table_union_effect>> effects = new List<Dictionary<int, cs_table_union_effect>>();
        for (UInt32 i = 0; i < uiRow; i++)
        {
            int spellIndex = (int)pSpellTable.DecodePacketU8();
            int level = (int)pSpellTable.DecodePacketU8();
            while (skills.Count <= spellIndex)
            {
                skills.Add(new cs_table_union_skill());
                effects.Add(new Dictionary<int, cs_table_union_effect>());
            }

            cs_table_union_skill skill = skills[spellIndex];
            skill.m_szSkillName = pSpellTable.DecodePacketString();
            skill.m_szSkillIcon = pSpellTable.DecodePacketString();
            skill.m_i32NeedGuildLevel = (int)pSpellTable.DecodePacketU8();
            if (level > skill.m_i32MaxLevel)
            {
                skill.m_i32MaxLevel = level;
            }

            cs_table_union_effect effect = new cs_table_union_effect();
            effect.m_i32SkillPointsCost = (int)pSpellTable.DecodePacketU32();
            effect.m_pBattleAttr = new int[pSpellTable.DecodePacketU8()];
            for (int j = 0; j < effect.m_pBattleAttr.Length; j++)
            {
                effect.m_pBattleAttr[j] = (int)pSpellTable.DecodePacketU32();
            }
            effects[spellIndex][level] = effect;
        }

        m_pSkills = skills.ToArray();
        for (int i = 0; i < m_pSkills.Length; i++)
        {
            m_pSkills[i].m_pEffect = new cs_table_union_effect[m_pSkills[i].m_i32MaxLevel + 1];
            foreach (KeyValuePair<int, cs_table_union_effect> kv in effects[i])
            {
                m_pSkills[i].m_pEffect[kv.Key] = kv.Value;
            }
        }
    }
}
