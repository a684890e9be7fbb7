using UnityEngine;

/// <summary>
/// 场景碰撞配置：按战斗数据的碰撞配置号（1-4）选用的边界与物件
/// </summary>
public class js_collide_config : MonoBehaviour
{
	public Vector2[]				m_CollideBorder1;							// 边界
	public Vector3[]				m_CollideList1;								// 具体物件
	public Vector2[]				m_CollideBorder2;
	public Vector3[]				m_CollideList2;
	public Vector2[]				m_CollideBorder3;
	public Vector3[]				m_CollideList3;
	public Vector2[]				m_CollideBorder4;
	public Vector3[]				m_CollideList4;
}
