/*
 * An IUIInfo subclass holding a private Vector3 of (39, 182, 0), with an empty Destroy override.
 */
using UnityEngine;

using GameDefine;
using GameClient;
using ProtoTable;

/// <summary>
/// 界面dummy父节点对象 
/// </summary>
public class UI_DummyRoot : IUIInfo
{
	Vector3 CAMERA_COMMON_ROTATION = new Vector3( 39f, 182f, 0f);
	
	#region property
	#endregion
	
	#region method

	// 销毁 
	public override void Destroy()
	{
	}
	#endregion
}
