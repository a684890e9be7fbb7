using UnityEngine;
using System;

//table列表信息
public class cs_table_list
{
    public byte[] m_pTableBuffer;       //所有的表格数据
    public UInt32 m_Id;				//起始编号
    public Int32 m_i32Num;			//即将要读取的数量
    public cs_table_base[] m_csTableBase;    //real table structure,type cs_table_base
    public Int32 m_i32Pos;		//解压计数器，可计算所有已读块的总长度，总是指向下次要读的段落
    //loads and decodes a table from cs_asset_bundle.m_DbcBundle
    public cs_table_list(string path, ZM_TABLE_TYPE TableType)
        : this(csCommon.LoadText(cs_asset_bundle.m_DbcBundle, "", path) as TextAsset, TableType, path)
    {
    }

    //decodes a table already loaded
    public cs_table_list(TextAsset lTextAsset, ZM_TABLE_TYPE TableType, string path = "")
    {

        if (null == lTextAsset)
        {
            Debuger.LogError("[" + path + "] not found!");
            return;
        }

        m_pTableBuffer = new byte[lTextAsset.bytes.Length];		//拷贝数据到表格数据区
        Array.Copy(lTextAsset.bytes, m_pTableBuffer, m_pTableBuffer.Length);

        Debuger.Log("TableType:" + TableType.ToString() + " INDEX:" + TableType);
        m_i32Num = (Int32)(DecodePacketU16(m_pTableBuffer));	//获取真正的总数量
        m_Id = DecodePacketU32(m_pTableBuffer);				//获取起始编号

        m_csTableBase = new cs_table_base[m_i32Num];			//根据数量申请表头空间

        switch (TableType)
        {
            default:
                break;
            case ZM_TABLE_TYPE.EQUIP:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;

                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32Color = DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].blGodSeal = DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].i32LevelNum = (Int32)DecodePacketU8(m_pTableBuffer);

                    m_csTableBase[i].u32EvolutionID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32EvolutionFromID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32MaterialNum = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].m_aMaterialIDs = new UInt32[m_csTableBase[i].i32MaterialNum];
                    for (Int32 j = 0; j < m_csTableBase[i].i32MaterialNum; j++)
                    {
                        m_csTableBase[i].m_aMaterialIDs[j] = DecodePacketU32(m_pTableBuffer);
                    }
                    m_csTableBase[i].i32GetPathNum = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].pi32GetPathId = new Int32[m_csTableBase[i].i32GetPathNum];
                    for (Int32 j = 0; j < m_csTableBase[i].i32GetPathNum; j++)
                    {
                        m_csTableBase[i].pi32GetPathId[j] = (Int32)DecodePacketU32(m_pTableBuffer);
                    }
                }
                break;
            case ZM_TABLE_TYPE.equip_quality:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].u32EvolutionID = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.EQUIPFRAGMENT:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;

                    m_csTableBase[i].m_uiComposeID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32FragmentNum = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32ReplaceFragmentNum = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].u32Color = DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].m_u16Sort = (UInt16)DecodePacketU16(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.EQUIPCOMB:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32CombNum = (Int32)DecodePacketU8(m_pTableBuffer);
                    if (m_csTableBase[i].i32CombNum > 0)
                    {
                        m_csTableBase[i].pu32CombId = new UInt32[m_csTableBase[i].i32CombNum];
                        for (Int32 j = 0; j < m_csTableBase[i].i32CombNum; j++)
                        {
                            m_csTableBase[i].pu32CombId[j] = DecodePacketU32(m_pTableBuffer);
                        }
                    }
                }
                break;
            case ZM_TABLE_TYPE.MAINCHAR:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();


                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32Desc3Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc3Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc3Length;

                    m_csTableBase[i].i32Desc4Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc4Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc4Length;
                }
                break;
            case ZM_TABLE_TYPE.MONSTER:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();


                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;
                }
                break;
            case ZM_TABLE_TYPE.CARD:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();


                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    //卡片需要的碎片数
                    m_csTableBase[i].i32FragmentNum = (Int32)DecodePacketU16(m_pTableBuffer);

                    //下一个概率
                    m_csTableBase[i].i32NextProb = (Int32)DecodePacketU16(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.CAMPAIGNNORMAL:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32LevelNum = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].pu32LevelId = new UInt32[m_csTableBase[i].i32LevelNum];
                    for (Int32 j = 0; j < m_csTableBase[i].i32LevelNum; j++)
                    {
                        m_csTableBase[i].pu32LevelId[j] = DecodePacketU32(m_pTableBuffer);
                    }
                }
                break;
            case ZM_TABLE_TYPE.LEVELNORMAL:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32EvolutionID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32EvolutionFromID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32FragmentNum = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].progressTask = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32StoryTriggerId = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32DropFriendPoint = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32RequestLevel = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].m_uiComposeID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32NextProb = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].i32HorseSkillNextProb = (Int32)DecodePacketU8(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.LEVELELITE:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32EvolutionID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32EvolutionFromID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32FragmentNum = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].u32StoryTriggerId = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32DropFriendPoint = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32RequestLevel = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].m_uiComposeID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32NextProb = (Int32)DecodePacketU8(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.LEVELGOD:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].u32StoryTriggerId = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.NAME:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;
                }
                break;
            case ZM_TABLE_TYPE.HORSE_SKILL_EXP:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32HorseSkillName = DecodePacketString(m_pTableBuffer);
                    //技能类型
                    m_csTableBase[i].i32HorseSkillNum = (Int32)DecodePacketU32(m_pTableBuffer);
                    //此技能类型激活获得的经验值
                    m_csTableBase[i].i32HorseSkillExp = (Int32)DecodePacketU32(m_pTableBuffer);
                    //此技能类型释放的概率
                    m_csTableBase[i].i32HorseSkillNextProb = (Int32)DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.EQUIPGETPATH:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    //功能id
                    m_csTableBase[i].funcId = (Int32)DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.NAME_BATTLEATTR:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;
                    //参数是用来区分血和怒气的类型的 0是血 1是怒气
                    m_csTableBase[i].u32DropId = DecodePacketU8(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.SEARCH_COMB:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;
                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;
                    //阵位
                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.SKILL:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32Desc3Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc3Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc3Length;

                    m_csTableBase[i].i32Desc4Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc4Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc4Length;

                    m_csTableBase[i].i32Desc5Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc5Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc5Length;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;
                }
                break;
            case ZM_TABLE_TYPE.FIGHTCOMB:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32FragmentNum = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32ReplaceFragmentNum = (Int32)DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.HORSE:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32UpgradMaterialRmb = (Int32)DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.PASSIVESKILL:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32Desc3Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc3Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc3Length;

                    m_csTableBase[i].i32Desc4Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc4Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc4Length;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;
                }
                break;
            case ZM_TABLE_TYPE.HORSEMATERIAL:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;

                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.REWARDSYSTEMDROP:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;
                }
                break;
            case ZM_TABLE_TYPE.SEARCH:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;
                }
                break;
            case ZM_TABLE_TYPE.EQUIPSET:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;
                }
                break;
            case ZM_TABLE_TYPE.EQUIPHANDBOOK:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].blGodSeal = DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.REWARDSYSTEMTYPE:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].u32DropId = (UInt16)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].u32ShineType = (Byte)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].i32LevelNum = (Int32)DecodePacketU16(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.MAINTASK:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32Desc3Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc3Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc3Length;

                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32ReplaceFragmentNum = (Int32)DecodePacketU16(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.TASKTYPE:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.CHEST:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32FragmentNum = (Int32)DecodePacketU8(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.ICONINFO:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32Desc3Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc3Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc3Length;

                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;

                    m_csTableBase[i].i32Desc4Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc4Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc4Length;
                }
                break;
            case ZM_TABLE_TYPE.FASHION:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32Desc3Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc3Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc3Length;

                    m_csTableBase[i].i32Desc4Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc4Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc4Length;

                    m_csTableBase[i].i32Desc5Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc5Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc5Length;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;

                    m_csTableBase[i].m_u16State = (UInt16)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].m_u16Sort = (UInt16)DecodePacketU8(m_pTableBuffer);

                    Int32 startEssenceCount = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].pi32StarEssenceRmb = new int[startEssenceCount];
                    for(Int32 j = 0; j <startEssenceCount; j++)
                    {
                        m_csTableBase[i].pi32StarEssenceRmb[j] = (Int32)DecodePacketU32(m_pTableBuffer);
                    }

                    m_csTableBase[i].i32CombNum = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].pu32CombId = new UInt32[m_csTableBase[i].i32CombNum];
                    for (Int32 j = 0; j < m_csTableBase[i].i32CombNum; j++)
                    {
                        m_csTableBase[i].pu32CombId[j] = DecodePacketU32(m_pTableBuffer);
                    }

                    m_csTableBase[i].i32RequestLevel = (Int32)DecodePacketU8(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.FASHION_ESSENCE:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;

                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.AI_PARAM:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);  //队长站位
                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);  //挂机战术逻辑
                    m_csTableBase[i].blGodSeal = DecodePacketU32(m_pTableBuffer);  //队长派系
                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);  //队长站位
                }
                break;
            case ZM_TABLE_TYPE.RUNESTONE:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;

                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].m_u16Sort = (UInt16)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].m_u16State = (UInt16)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32EvolutionID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32EvolutionFromID = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.RUNESTONEATTR:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32MaterialNum = (Int32)DecodePacketU32(m_pTableBuffer);  //宝石物品的个数
                    m_csTableBase[i].m_uiComposeID = DecodePacketU32(m_pTableBuffer);  //组装id
                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);  //属性类型

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].m_aMaterialIDs = new UInt32[m_csTableBase[i].i32MaterialNum];  //宝石分解物品id
                    m_csTableBase[i].pi32GetPathId = new Int32[m_csTableBase[i].i32MaterialNum];  //分解物品最少个数
                    m_csTableBase[i].pu32LevelId = new UInt32[m_csTableBase[i].i32MaterialNum];  //分解物品最大个数
                    m_csTableBase[i].pu32CombId = new UInt32[m_csTableBase[i].i32MaterialNum];  //分解物品概率
                    m_csTableBase[i].pi32StarEssenceRmb = new int[m_csTableBase[i].i32MaterialNum];  //分解物品概率
                    for (Int32 j = 0; j < m_csTableBase[i].i32MaterialNum; j++)
                    {
                        m_csTableBase[i].m_aMaterialIDs[j] = DecodePacketU32(m_pTableBuffer);
                        m_csTableBase[i].pi32GetPathId[j] = (Int32)DecodePacketU32(m_pTableBuffer);
                        m_csTableBase[i].pu32LevelId[j] = DecodePacketU32(m_pTableBuffer);
                        m_csTableBase[i].pu32CombId[j] = DecodePacketU32(m_pTableBuffer);
                        m_csTableBase[i].pi32StarEssenceRmb[j] = (Int32)DecodePacketU32(m_pTableBuffer);
                    }
                }
                break;
            case ZM_TABLE_TYPE.TARGET_SYSTEM:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].progressTask = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].funcId = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].m_u16State = (UInt16)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].m_u16Sort = (UInt16)DecodePacketU16(m_pTableBuffer);

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;
                }
                break;
            case ZM_TABLE_TYPE.CARAVAN:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;
                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;
                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;
                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].blGodSeal = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32EvolutionID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32EvolutionFromID = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.DEFEATED_GUIDE:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].m_pi32States = new Int32[9];
                    for (Int32 j = 0; j < 9; j++)
                    {
                        m_csTableBase[i].m_pi32States[j] = (Int32)DecodePacketU8(m_pTableBuffer);
                    }
                }
                break;
            case ZM_TABLE_TYPE.FUNCTION_PANEL:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].funcId = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;
                }
                break;
            case ZM_TABLE_TYPE.HELP_CONFIG:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;
                }
                break;
            case ZM_TABLE_TYPE.SoulSacrifice:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;
                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;
                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.SoulItem:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].u32EvolutionID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32ShineType = DecodePacketU8(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.SoulItemType:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;
                }
                break;
            case ZM_TABLE_TYPE.Horoscope:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].pu32LevelId = new UInt32[6];
                    for (Int32 s = 0; s < 6; s++)
                    {
                        m_csTableBase[i].pu32LevelId[s] = DecodePacketU32(m_pTableBuffer);
                    }
                }
                break;
            case ZM_TABLE_TYPE.StarPosition:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.FASHIONTASK:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].u32ShineType = (UInt16)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32EvolutionID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].m_uiComposeID = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.FASHIONQUALITY:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].i32FragmentNum = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32ReplaceFragmentNum = (Int32)DecodePacketU16(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.EquipMaterial:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;
                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;
                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;
                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;
                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;
                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;
                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32DropFriendPoint = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32StoryTriggerId = DecodePacketU32(m_pTableBuffer);

                    m_csTableBase[i].i32MaterialNum = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].m_aMaterialIDs = new UInt32[m_csTableBase[i].i32MaterialNum];
                    for (Int32 j = 0; j < m_csTableBase[i].i32MaterialNum; j++)
                    {
                        m_csTableBase[i].m_aMaterialIDs[j] = DecodePacketU32(m_pTableBuffer);
                    }
                    m_csTableBase[i].i32GetPathNum = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].pi32GetPathId = new Int32[m_csTableBase[i].i32GetPathNum];
                    for (Int32 j = 0; j < m_csTableBase[i].i32GetPathNum; j++)
                    {
                        m_csTableBase[i].pi32GetPathId[j] = (Int32)DecodePacketU32(m_pTableBuffer);
                    }
                    m_csTableBase[i].i32RequestLevel = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].m_uiComposeID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32HorseSkillNum = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].m_pi32States = new Int32[m_csTableBase[i].i32HorseSkillNum];
                    m_csTableBase[i].pi32StarEssenceRmb = new Int32[m_csTableBase[i].i32HorseSkillNum];
                    for (Int32 j = 0; j < m_csTableBase[i].i32HorseSkillNum; j++)
                    {
                        m_csTableBase[i].m_pi32States[j] = (Int32)DecodePacketU8(m_pTableBuffer);
                        m_csTableBase[i].pi32StarEssenceRmb[j] = (Int32)DecodePacketU32(m_pTableBuffer);
                    }
                }
                break;
            case ZM_TABLE_TYPE.ArenaShop:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;

                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].m_u16Sort = (UInt16)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].m_uiComposeID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].m_pi32States = new Int32[3];
                    for (Int32 j = 0; j < 3; j++)
                    {
                        m_csTableBase[i].m_pi32States[j] = (Int32)DecodePacketU8(m_pTableBuffer);
                    }
                    m_csTableBase[i].u32EvolutionID = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.HolyWeapon:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;

                    m_csTableBase[i].i32Desc5Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc5Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc5Length;

                    m_csTableBase[i].u32Color = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.ArenaRankReward:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].m_u16Sort = (UInt16)DecodePacketU32(m_pTableBuffer);
                    if (i == 0)
                    {
                        m_csTableBase[i].m_u16State = 1;
                    }
                    else
                    {
                        m_csTableBase[i].m_u16State = (UInt16)(m_csTableBase[i - 1].m_u16Sort + 1);
                    }

                    Int32 rewardCount = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].IconInfoIDs = new UInt32[rewardCount];
                    m_csTableBase[i].IconInfoCounts = new Int32[rewardCount];
                    for (Int32 j = 0; j < rewardCount; j++)
                    {
                        m_csTableBase[i].IconInfoIDs[j] = DecodePacketU32(m_pTableBuffer);
                        m_csTableBase[i].IconInfoCounts[j] = (Int32)DecodePacketU32(m_pTableBuffer);
                    }

                    rewardCount = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].pu32LevelId = new UInt32[rewardCount];
                    m_csTableBase[i].pi32GetPathId = new Int32[rewardCount];
                    for (Int32 j = 0; j < rewardCount; j++)
                    {
                        m_csTableBase[i].pu32LevelId[j] = DecodePacketU32(m_pTableBuffer);
                        m_csTableBase[i].pi32GetPathId[j] = (Int32)DecodePacketU16(m_pTableBuffer);
                    }

                    rewardCount = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].pu32CombId = new UInt32[rewardCount];
                    m_csTableBase[i].pi32StarEssenceRmb = new Int32[rewardCount];
                    for (Int32 j = 0; j < rewardCount; j++)
                    {
                        m_csTableBase[i].pu32CombId[j] = DecodePacketU32(m_pTableBuffer);
                        m_csTableBase[i].pi32StarEssenceRmb[j] = (Int32)DecodePacketU16(m_pTableBuffer);
                    }

                    rewardCount = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].m_aMaterialIDs = new UInt32[rewardCount];
                    m_csTableBase[i].m_pi32States = new Int32[rewardCount];
                    for (Int32 j = 0; j < rewardCount; j++)
                    {
                        m_csTableBase[i].m_aMaterialIDs[j] = DecodePacketU32(m_pTableBuffer);
                        m_csTableBase[i].m_pi32States[j] = (Int32)DecodePacketU16(m_pTableBuffer);
                    }
                }
                break;
            case ZM_TABLE_TYPE.Emall:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;
                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;
                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;

                    m_csTableBase[i].m_u16Sort = (UInt16)DecodePacketU16(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.VipPrerogative:
                for (Int32 i = 0; i < m_i32Num - 1; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;
                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;
                    m_csTableBase[i].i32Desc3Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc3Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc3Length;
                    m_csTableBase[i].i32Desc4Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc4Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc4Length;
                }
                break;
            case ZM_TABLE_TYPE.PartyInstance:
                for (Int32 i = 0; i < m_i32Num - 1; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].u32EvolutionID = DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.WeekOsaDesc:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].m_u16Sort = (UInt16)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].u32ShineType = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32Desc3Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc3Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc3Length;

                    m_csTableBase[i].i32Desc4Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc4Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc4Length;
                }
                break;
            case ZM_TABLE_TYPE.MealGiftInfo:

                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].u32EvolutionID = DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32EvolutionFromID = DecodePacketU32(m_pTableBuffer);

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32Desc3Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc3Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc3Length;
                }
                break;
            case ZM_TABLE_TYPE.EquipStar:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();
                    m_csTableBase[i].i32RequestLevel = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].pu32LevelId = new UInt32[m_csTableBase[i].i32RequestLevel];
                    m_csTableBase[i].pi32StarEssenceRmb = new Int32[m_csTableBase[i].i32RequestLevel];

                    for (Int32 j = 0; j < m_csTableBase[i].i32RequestLevel; j++)
                    {
                        m_csTableBase[i].pu32LevelId[j] = DecodePacketU8(m_pTableBuffer);
                        m_csTableBase[i].pi32StarEssenceRmb[j] = (Int32)DecodePacketU16(m_pTableBuffer);
                    }

                    m_csTableBase[i].i32RequestLevel--;
                }
                break;
            case ZM_TABLE_TYPE.GuildDailyGift:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    Int32 rewardCount = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].IconInfoIDs = new UInt32[rewardCount];
                    m_csTableBase[i].IconInfoCounts = new Int32[rewardCount];
                    for (Int32 j = 0; j < rewardCount; j++)
                    {
                        m_csTableBase[i].IconInfoIDs[j] = DecodePacketU32(m_pTableBuffer);
                        m_csTableBase[i].IconInfoCounts[j] = (Int32)DecodePacketU32(m_pTableBuffer);
                    }

                    rewardCount = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].pu32LevelId = new UInt32[rewardCount];
                    m_csTableBase[i].pi32GetPathId = new Int32[rewardCount];
                    for (Int32 j = 0; j < rewardCount; j++)
                    {
                        m_csTableBase[i].pu32LevelId[j] = DecodePacketU32(m_pTableBuffer);
                        m_csTableBase[i].pi32GetPathId[j] = (Int32)DecodePacketU16(m_pTableBuffer);
                    }

                    rewardCount = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].pu32CombId = new UInt32[rewardCount];
                    m_csTableBase[i].pi32StarEssenceRmb = new Int32[rewardCount];
                    for (Int32 j = 0; j < rewardCount; j++)
                    {
                        m_csTableBase[i].pu32CombId[j] = DecodePacketU32(m_pTableBuffer);
                        m_csTableBase[i].pi32StarEssenceRmb[j] = (Int32)DecodePacketU16(m_pTableBuffer);
                    }

                    rewardCount = (Int32)DecodePacketU8(m_pTableBuffer);
                    m_csTableBase[i].m_aMaterialIDs = new UInt32[rewardCount];
                    m_csTableBase[i].m_pi32States = new Int32[rewardCount];
                    for (Int32 j = 0; j < rewardCount; j++)
                    {
                        m_csTableBase[i].m_aMaterialIDs[j] = DecodePacketU32(m_pTableBuffer);
                        m_csTableBase[i].m_pi32States[j] = (Int32)DecodePacketU16(m_pTableBuffer);
                    }
                }
                break;
        }
    }

    //decodes a table from an already loaded TextAsset
    public cs_table_list(TextAsset textAsset, ZM_TABLE_TYPE tableType)
    {
        m_pTableBuffer = new byte[textAsset.bytes.Length];		//拷贝数据到表格数据区
        Array.Copy(textAsset.bytes, m_pTableBuffer, m_pTableBuffer.Length);

        m_i32Num = (Int32)(DecodePacketU16(m_pTableBuffer));	//获取真正的总数量
        m_Id = DecodePacketU32(m_pTableBuffer);				//获取起始编号

        m_csTableBase = new cs_table_base[m_i32Num];			//根据数量申请表头空间

        switch (tableType)
        {
            case ZM_TABLE_TYPE.END_LESS_DESC:
            case ZM_TABLE_TYPE.MOUNT_FIGHT_DESC:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32HorseSkillNum = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32HorseSkillExp = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32DropFriendPoint = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32RequestLevel = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].i32ReplaceFragmentNum = (Int32)DecodePacketU32(m_pTableBuffer);
                }
                break;
            case ZM_TABLE_TYPE.Daily_Adventure:
                for (Int32 i = 0; i < m_i32Num; i++)
                {
                    m_csTableBase[i] = new cs_table_base();

                    m_csTableBase[i].i32NameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32NameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32NameLength;

                    m_csTableBase[i].i32PrefabNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabNameLength;

                    m_csTableBase[i].i32PrefabSubNameLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32PrefabSubNameOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32PrefabSubNameLength;

                    m_csTableBase[i].i32DescLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32DescOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32DescLength;

                    m_csTableBase[i].i32Desc2Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc2Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc2Length;

                    m_csTableBase[i].i32IconLength = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32IconOffset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32IconLength;

                    m_csTableBase[i].i32Desc3Length = (Int32)DecodePacketU16(m_pTableBuffer);
                    m_csTableBase[i].i32Desc3Offset = m_i32Pos;
                    m_i32Pos += m_csTableBase[i].i32Desc3Length;

                    m_csTableBase[i].i32CombNum = (Int32)DecodePacketU32(m_pTableBuffer);
                    m_csTableBase[i].u32DropId = DecodePacketU32(m_pTableBuffer);
                }
                break;
        }
    }

    public cs_table_list()
    {
    }

    UInt32 DecodePacketU8(byte[] pReciveBuffer)
    {
        return pReciveBuffer[m_i32Pos++];

    }
    UInt32 DecodePacketU16(byte[] pReciveBuffer)
    {

        m_i32Pos += 2;

        UInt32 byte0 = (UInt32)pReciveBuffer[m_i32Pos - 2];
        UInt32 byte1 = (UInt32)(pReciveBuffer[m_i32Pos - 1]);
        return (byte0) + (byte1 << 8);
    }

    UInt32 DecodePacketU32(byte[] pReciveBuffer)
    {


        m_i32Pos += 4;

        UInt32 byte0 = (UInt32)pReciveBuffer[m_i32Pos - 4];
        UInt32 byte1 = (UInt32)(pReciveBuffer[m_i32Pos - 3]);
        UInt32 byte2 = (UInt32)(pReciveBuffer[m_i32Pos - 2]);
        UInt32 byte3 = (UInt32)(pReciveBuffer[m_i32Pos - 1]);
        return (byte0) + (byte1 << 8) + (byte2 << 16) + (byte3 << 24);
    }

    public string DecodePacketString(byte[] pReciveBuffer)
    {
        Int32 slen = (Int32)DecodePacketU16(pReciveBuffer);
        Int32 lOffset = m_i32Pos;
        m_i32Pos += slen;
        string str = System.Text.Encoding.UTF8.GetString(pReciveBuffer, lOffset, slen);
        return str;
    }

    ~cs_table_list()
    {
        if (m_csTableBase != null)
        {
            for (Int32 i = 0; i < m_i32Num; i++)
            {
                m_csTableBase[i] = null;
            }
            m_csTableBase = null;
        }

        m_pTableBuffer = null;
    }

    //get a definite table item
    public cs_table_base GetTableBase(UInt32 u32Id)
    {
        if (u32Id < m_i32Num)
        {
            return m_csTableBase[u32Id];
        }
        else if (u32Id >= m_Id && u32Id < (m_Id + m_i32Num))
        {
            return m_csTableBase[u32Id - m_Id];
        }

        return null;
    }
    public string GetName(UInt32 u32Id)
    {
        cs_table_base pTableBase = GetTableBase(u32Id);
        if (pTableBase == null)
        {
            return null;
        }

        string str = System.Text.Encoding.UTF8.GetString(
            m_pTableBuffer, pTableBase.i32NameOffset, pTableBase.i32NameLength);

        return str;

    }
    public string GetIcon(UInt32 u32Id)
    {
        cs_table_base pTableBase = GetTableBase(u32Id);
        if (pTableBase == null)
        {
            return null;
        }

        return System.Text.Encoding.UTF8.GetString(
             m_pTableBuffer, pTableBase.i32IconOffset, pTableBase.i32IconLength);
    }

    public string GetDesc(UInt32 u32Id)
    {
        cs_table_base pTableBase = GetTableBase(u32Id);
        if (pTableBase == null)
        {
            return null;
        }

        return System.Text.Encoding.UTF8.GetString(
            m_pTableBuffer, pTableBase.i32DescOffset, pTableBase.i32DescLength);
    }

    public UInt32 GetDataStatSetPoint(UInt32 u32Id)
    {

        cs_table_base pTableBase = GetTableBase(u32Id);
        if (pTableBase == null)
        {
            return 0;
        }

        return pTableBase.u32ShineType;
    }

    public string GetDesc2(UInt32 u32Id)
    {
        cs_table_base pTableBase = GetTableBase(u32Id);
        if (pTableBase == null)
        {
            return null;
        }
        return System.Text.Encoding.UTF8.GetString(
            m_pTableBuffer, pTableBase.i32Desc2Offset, pTableBase.i32Desc2Length);
    }

    public string GetDesc3(UInt32 u32Id)
    {
        cs_table_base pTableBase = GetTableBase(u32Id);
        if (pTableBase == null)
        {
            return null;
        }
        return System.Text.Encoding.UTF8.GetString(
            m_pTableBuffer, pTableBase.i32Desc3Offset, pTableBase.i32Desc3Length);
    }

    public string GetDesc4(UInt32 u32Id)
    {
        cs_table_base pTableBase = GetTableBase(u32Id);
        if (pTableBase == null)
        {
            return null;
        }
        return System.Text.Encoding.UTF8.GetString(
            m_pTableBuffer, pTableBase.i32Desc4Offset, pTableBase.i32Desc4Length);
    }

    public string GetDesc5(UInt32 u32Id)
    {
        cs_table_base pTableBase = GetTableBase(u32Id);
        if (pTableBase == null)
        {
            return null;
        }
        return System.Text.Encoding.UTF8.GetString(
            m_pTableBuffer, pTableBase.i32Desc5Offset, pTableBase.i32Desc5Length);
    }

    public string GetPrefabName(UInt32 u32Id)
    {
        cs_table_base pTableBase = GetTableBase(u32Id);
        if (pTableBase == null)
        {
            return null;
        }

        return System.Text.Encoding.UTF8.GetString(
             m_pTableBuffer, pTableBase.i32PrefabNameOffset, pTableBase.i32PrefabNameLength);
    }

    public string GetPrefabSubName(UInt32 u32Id)
    {

        cs_table_base pTableBase = GetTableBase(u32Id);
        if (pTableBase == null)
        {
            return null;
        }

        return System.Text.Encoding.UTF8.GetString(
             m_pTableBuffer, pTableBase.i32PrefabSubNameOffset, pTableBase.i32PrefabSubNameLength);
    }

}
