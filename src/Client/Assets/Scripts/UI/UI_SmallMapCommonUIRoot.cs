/*
 * Overrides IUIInfo's Create and Destroy with empty bodies.
 */
using UnityEngine;

using GameDefine;
using GameClient;
using ProtoTable;

public class UI_SmallMapCommonUIRoot: IUIInfo
{
	//创建和显示对象 
	public override void Create()
    {
    }
		
	//销毁  
	public override void Destroy()
	{
	}	

	

}
