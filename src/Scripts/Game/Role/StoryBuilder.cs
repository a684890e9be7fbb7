using System.Collections.Generic;

//按剧情表(dbc.m_storyTable)建出一段剧情: 每个单元由场景的工厂建出
public class StoryBuilder
{
	public StoryBuilder(StoryFactory factory, StoryEnv env)
	{
		_factory = factory;
		_env = env;
	}

	//剧情 storyId; 结束后的打点 dataStatSetPoint(0 不打点); 能否跳过. 表里没有这个剧情时是一段空剧情(开始就结束)
	public Story Build(uint storyId, uint dataStatSetPoint, bool canSkip)
	{
		List<StoryUnit> units = new List<StoryUnit>();
		cs_story_data data = dbc.m_storyTable.GetStory(storyId);
		if (data == null)
		{
			Debuger.LogError("StoryBuilder.Build, no story " + storyId);
		}
		else
		{
			for (int i = 0; i < data.GetUnitCount(); i++)
			{
				StoryUnit unit = _factory.BuildUnit(data.GetUnit(i));
				if (unit != null)
				{
					units.Add(unit);
				}
			}
		}

		return new Story(_env, units, dataStatSetPoint, canSkip);
	}

	private StoryFactory _factory;
	private StoryEnv _env;
}
