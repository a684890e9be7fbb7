using System.Collections.Generic;

/// <summary>
/// 列表工具: 不再使用的列表(节点)放回池里, 留待再用
/// </summary>
public static class ListUtils
{
	public static ObjectPool m_ListPool = new ObjectPool();

	public class ObjectPool
	{
		private Stack<object> mObjects = new Stack<object>();

		public void Release(object element)
		{
			if (element != null && !mObjects.Contains(element))
			{
				mObjects.Push(element);
			}
		}
	}
}
