using UnityEngine;

// 护送传送点场景的控制，由 csSceneControl 在 CARAVAN_PORTAL 时挂到 mainscene 上
public class js_caravan : MonoBehaviour
{
	public bool		m_blEnd = false;

	// 资源回收：离开场景时由 cCommon.End 调用
	public void End()
	{
		m_blEnd = true;
	}
}
