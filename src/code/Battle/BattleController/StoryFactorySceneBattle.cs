using UnityEngine;

//战斗场景的剧情工厂: 剧情里的主角是本场战斗的角色(穿着战斗时的衣服和武器)
public class StoryFactorySceneBattle : StoryFactoryScene
{
	public StoryFactorySceneBattle(StoryEnv env)
		: base(env)
	{
	}

	protected override GameObject BuildRole(story_unit_data data)
	{
		cs_fight_role role = Game.PlayerData.m_csFightData.m_pcsFightRole[0];
		return csCommon.RoleCreate(data.pos, Quaternion.Euler(data.rotation), true, role.m_uCareer,
			role.m_szDressName, role.m_szWeaponName, false);
	}
}
