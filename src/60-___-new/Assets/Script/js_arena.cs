using UnityEngine;

// 竞技场传送点场景（level_PK）的控制，由 csSceneControl 在 ARENA_PORTAL 时挂到 mainscene 上
public class js_arena : MonoBehaviour
{
	public bool		m_blEnd = false;

	// 资源回收：离开场景时由 cCommon.End 调用
	public void End()
	{
		m_blEnd = true;
	}
}
