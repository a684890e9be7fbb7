using UnityEngine;

//战斗场景的剧情工厂: 剧情里的主角是本场战斗的角色(穿着战斗时的衣服和武器), NPC 来自剧情资源, 相机和界面相机是剧情自己的
public class StoryFactorySceneBattle : StoryFactory
{
	public StoryFactorySceneBattle(StoryEnv env)
	{
		_env = env;
	}

	public StoryUnit BuildUnit(story_unit_data data)
	{
		return new StoryUnit(data, _env, BuildObject);
	}

	GameObject BuildObject(story_unit_data data)
	{
		switch ((STORY_UNIT_TYPES)data.unitType)
		{
			case STORY_UNIT_TYPES.BUILD_ROLE:
				cs_fight_role role = Game.PlayerData.m_csFightData.m_pcsFightRole[0];
				return csCommon.RoleCreate(data.pos, Quaternion.Euler(data.rotation), true, role.m_uCareer,
					role.m_szDressName, role.m_szWeaponName, false);
			case STORY_UNIT_TYPES.BUILD_NPC:
				GameObject npc = csCommon.LoadObject(cs_asset_bundle.m_StoryBundle, "prefabs/char/fight/story/", data.param2) as GameObject;
				return npc != null ? Object.Instantiate(npc) as GameObject : null;
			case STORY_UNIT_TYPES.BUILD_CAMERA:
				GameObject camera = new GameObject();
				camera.AddComponent<Camera>();
				camera.AddComponent<AudioListener>();
				return camera;
			case STORY_UNIT_TYPES.BUILD_UI_CAMERA:
				GameObject uiCamera = new GameObject();
				uiCamera.AddComponent<UIRoot>();
				uiCamera.AddComponent<UIPanel>();
				uiCamera.AddComponent<Camera>().orthographic = true;
				uiCamera.AddComponent<UICamera>();
				return uiCamera;
			default:
				return null;
		}
	}

	private StoryEnv _env;
}
