using UnityEngine;

//创建角色场景的剧情工厂: 剧情里的主角是刚创建的角色(按职业的初始衣服和武器), 相机和界面相机是剧情自己的
public class StoryFactorySceneCreateRole : StoryFactory
{
	public StoryFactorySceneCreateRole(StoryEnv env, int career)
	{
		_env = env;
		_career = career;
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
				string index = (_career + 1).ToString();
				return csCommon.RoleCreate(data.pos, Quaternion.Euler(data.rotation), true, (uint)_career,
					"role" + index + "-tz1", "role" + index + "-weapon1", true);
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
	private int _career;
}
