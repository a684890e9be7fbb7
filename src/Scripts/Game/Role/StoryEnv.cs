using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//剧情环境: 剧情单元建出来的对象(按名字), 做完的黑屏, 剧情是否已结束(结束单元或跳过)
public class StoryEnv
{
	public StoryEnv()
	{

	}

	//已淡出的黑屏, 等着被销毁
	public List<GameObject> blankScreenRemoveList = new List<GameObject>();

	public bool IsFinished
	{
		get { return _finished; }
	}

	//结束剧情(结束单元, 或玩家跳过)
	public void FinishStory()
	{
		_finished = true;
	}

	public void AddObject(string name, GameObject obj)
	{
		if (_objects.ContainsKey(name) && _objects[name] != obj)
		{
			Object.Destroy(_objects[name]);
		}
		_objects[name] = obj;
	}

	public GameObject GetObject(string name)
	{
		GameObject obj;
		if (name == null || !_objects.TryGetValue(name, out obj))
		{
			return null;
		}
		return obj;
	}

	//取走一个对象(由调用者销毁)
	public GameObject RemoveObject(string name)
	{
		GameObject obj = GetObject(name);
		if (name != null)
		{
			_objects.Remove(name);
		}
		return obj;
	}

	//取走剧情建出的所有对象(由调用者销毁)
	public ArrayList RemoveAllObject()
	{
		ArrayList list = new ArrayList();
		foreach (GameObject obj in _objects.Values)
		{
			if (obj != null)
			{
				list.Add(obj);
			}
		}
		_objects.Clear();
		return list;
	}

	//开始新剧情前清空
	public void Clear()
	{
		_objects.Clear();
		blankScreenRemoveList.Clear();
		_finished = false;
	}

	private Dictionary<string, GameObject> _objects = new Dictionary<string, GameObject>();
	private bool _finished = false;
}
