using UnityEngine;

// 城镇里显示的一个角色（下标 0 是自己），数据来自服务器的其他角色信息，模型由 js_main_city 创建
public class cs_other_role
{
	public uint			m_u32SessionID;				// 会话ID（移动、离开、更新时用来找到该角色）
	public int			m_uCareer;					// 职业类型
	public string		m_szRoleName;				// 角色名称
	public string		m_szWeaponName;				// 武器对应的预置体名字
	public string		m_szDressName;				// 装备对应的预置体名字
	public string		m_szHorseSkinName;			// 坐骑对应的预置体名字
	public uint			m_uiHorseWeaponID;			// 坐骑武器ID
	public string		m_szGuildName;				// 公会名字
	public ushort		m_u16GuildRank;				// 公会级别
	public short		m_i16GuildMemRank;			// 公会成员等级
	public int			m_i32DressIndex;			// 装备索引（城镇里同时显示的装备种类计数用）
	public int			m_i32DressIndexOld = -1;	// 上次计数的装备索引，-1 表示没有计数

	public float		m_fDstPosX;					// 目标坐标位置
	public float		m_fDstPosY;
	public float		m_fDstPosZ;

	public bool			m_blCharUpdated;			// 外观改变，需要重新创建模型
	public bool			m_blDstUpdated;				// 目标位置改变
	public bool			m_blDestroy;				// 离开城镇，需要销毁
	public uint			m_u32NextUpdateTime;		// 超过显示上限时，下次尝试创建模型的时间（服务器UTC）

	public GameObject	m_Role = null;				// 角色模型
	public GameObject	m_RoleWeapon = null;		// 武器
	public GameObject	m_RoleWeapon1 = null;		// 副手武器
	public GameObject	m_RoleHorseWeapon = null;	// 坐骑武器
	public GameObject	m_Horse = null;				// 坐骑
	public GameObject	m_Shadow = null;			// 影子
}
