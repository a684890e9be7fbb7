using UnityEngine;

// 场景中显示的一个角色：竞技场对手（m_ArenaRole）或其他玩家（m_OtherRole），以及创建出来的模型
public class scene_role
{
	public cs_arena_role	m_ArenaRole = null;
	public cs_other_role	m_OtherRole = null;

	public GameObject		m_Role = null;
	public GameObject		m_RoleWeapon = null;
	public GameObject		m_RoleWeapon1 = null;
	public GameObject		m_RoleHorseWeapon = null;
	public GameObject		m_Horse = null;
}
