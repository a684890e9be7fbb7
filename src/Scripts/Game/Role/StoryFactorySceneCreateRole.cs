using UnityEngine;

//创建角色场景的剧情工厂: 剧情里的主角是刚创建的角色(按职业的初始衣服和武器)
public class StoryFactorySceneCreateRole : StoryFactoryScene
{
	public StoryFactorySceneCreateRole(StoryEnv env, int career)
		: base(env)
	{
		_career = career;
	}

	protected override GameObject BuildRole(story_unit_data data)
	{
		string index = (_career + 1).ToString();
		return csCommon.RoleCreate(data.pos, Quaternion.Euler(data.rotation), true, (uint)_career,
			"role" + index + "-tz1", "role" + index + "-weapon1", true);
	}

	private int _career;
}
