using UnityEngine;

//场景剧情工厂的共同部分: NPC 来自剧情资源, 相机和界面相机是剧情自己的; 剧情里的主角由各场景建出
public abstract class StoryFactoryScene : StoryFactory
{
	protected StoryFactoryScene(StoryEnv env)
	{
		_env = env;
	}

	public StoryUnit BuildUnit(story_unit_data data)
	{
		return new StoryUnit(data, _env, BuildObject);
	}

	protected abstract GameObject BuildRole(story_unit_data data);

	GameObject BuildObject(story_unit_data data)
	{
		switch ((STORY_UNIT_TYPES)data.unitType)
		{
			case STORY_UNIT_TYPES.BUILD_ROLE:
				return BuildRole(data);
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
