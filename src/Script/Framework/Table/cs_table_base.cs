using System;

//表格的一行 (a row of a dbc table, filled by cs_table_list)
//strings are not copied: each is kept as offset and length into cs_table_list.m_pTableBuffer
public class cs_table_base
{
    //字符串 (offset/length into the table buffer)
    public Int32 i32NameOffset;
    public Int32 i32NameLength;
    public Int32 i32IconOffset;
    public Int32 i32IconLength;
    public Int32 i32DescOffset;
    public Int32 i32DescLength;
    public Int32 i32Desc2Offset;
    public Int32 i32Desc2Length;
    public Int32 i32Desc3Offset;
    public Int32 i32Desc3Length;
    public Int32 i32Desc4Offset;
    public Int32 i32Desc4Length;
    public Int32 i32Desc5Offset;
    public Int32 i32Desc5Length;
    public Int32 i32PrefabNameOffset;
    public Int32 i32PrefabNameLength;
    public Int32 i32PrefabSubNameOffset;
    public Int32 i32PrefabSubNameLength;

    //编号与属性
    public UInt32 u32ShineType;
    public UInt32 u32Color;
    public UInt32 blGodSeal;
    public UInt32 u32EvolutionID;
    public UInt32 u32EvolutionFromID;
    public UInt32 u32DropId;
    public UInt32 u32StoryTriggerId;
    public UInt32 m_uiComposeID;
    public UInt16 m_u16Sort;
    public UInt16 m_u16State;
    public Int32 funcId;
    public Int32 progressTask;

    //数量
    public Int32 i32LevelNum;
    public Int32 i32MaterialNum;
    public Int32 i32GetPathNum;
    public Int32 i32CombNum;
    public Int32 i32FragmentNum;
    public Int32 i32ReplaceFragmentNum;
    public Int32 i32NextProb;
    public Int32 i32RequestLevel;
    public Int32 i32DropFriendPoint;
    public Int32 i32UpgradMaterialRmb;

    //坐骑技能
    public Int32 i32HorseSkillNum;
    public Int32 i32HorseSkillExp;
    public Int32 i32HorseSkillNextProb;
    public string i32HorseSkillName;

    //列表
    public UInt32[] m_aMaterialIDs;
    public Int32[] pi32GetPathId;
    public UInt32[] pu32CombId;
    public UInt32[] pu32LevelId;
    public Int32[] pi32StarEssenceRmb;
    public Int32[] m_pi32States;
    public UInt32[] IconInfoIDs;
    public Int32[] IconInfoCounts;
}
