using System.Collections.Generic;
using UnityEngine;

//一段剧情: 剧情表里一个剧情的所有单元. 开始时启动"立即"激活的单元; "按动作"激活的单元在前一个单元(prevAction)
//做完 delay 秒后启动; "按时间"激活的单元在剧情开始 delay 秒后启动. 结束单元或跳过(StoryEnv.FinishStory)结束剧情,
//所有单元做完也就结束了. 结束时按打点(DataStatSetPoint)通知服务器.
public class Story
{
	public Story(StoryEnv env, List<StoryUnit> units, uint dataStatSetPoint, bool canSkip)
	{
		_env = env;
		_units = units;
		_dataStatSetPoint = dataStatSetPoint;
		_canSkip = canSkip;
	}

	//结束后给服务器的打点, 0 为不打点
	public uint DataStatSetPoint
	{
		get { return _dataStatSetPoint; }
	}

	//能否双击跳过
	public bool CanSkip
	{
		get { return _canSkip; }
	}

	public bool IsCompleted
	{
		get
		{
			if (!_started)
			{
				return false;
			}
			if (_env.IsFinished)
			{
				return true;
			}
			for (int i = 0; i < _units.Count; i++)
			{
				if (!_units[i].IsCompleted)
				{
					return false;
				}
			}
			return true;
		}
	}

	public bool IsStart()
	{
		return _started;
	}

	public void Start()
	{
		_started = true;
		_startTime = Time.time;
		OnFrame();
	}

	public void OnFrame()
	{
		if (!_started || _env.IsFinished)
		{
			return;
		}

		for (int i = 0; i < _units.Count && !_env.IsFinished; i++)
		{
			StoryUnit unit = _units[i];
			if (unit.IsStarted)
			{
				unit.OnFrame();
			}
			else if (IsActive(unit))
			{
				unit.Start();
			}
		}
	}

	//停止剧情, 不再推进任何单元
	public void Clear()
	{
		_units.Clear();
	}

	bool IsActive(StoryUnit unit)
	{
		story_unit_active_info info = unit.Data.activeInfo;
		switch ((STORY_UNIT_ACTIVE_TYPES)info.type)
		{
			case STORY_UNIT_ACTIVE_TYPES.ACTIVE_IMMEDIATELY:
				return true;
			case STORY_UNIT_ACTIVE_TYPES.ACTIVE_BY_ACTION:
				StoryUnit prev = Find(info.prevAction);
				if (prev == null)
				{
					return true;
				}
				return prev.IsCompleted && Time.time - prev.CompleteTime >= info.delay;
			case STORY_UNIT_ACTIVE_TYPES.ACTIVE_BY_TIME:
				return Time.time - _startTime >= info.delay;
			default:
				return true;
		}
	}

	StoryUnit Find(uint unitId)
	{
		for (int i = 0; i < _units.Count; i++)
		{
			if (_units[i].Data.unitId == unitId)
			{
				return _units[i];
			}
		}
		return null;
	}

	private StoryEnv _env;
	private List<StoryUnit> _units;
	private uint _dataStatSetPoint;
	private bool _canSkip;
	private bool _started = false;
	private float _startTime;
}
