// 城镇角色的移动状态
public enum MOVE_STATE
{
	STOP = 0,		// 站立
	MOVE = 1,		// 向目标点移动
}
