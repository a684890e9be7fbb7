using UnityEngine;

using ProtoTable;

/// <summary>
/// 摄像机配置种类 每种类型对应一个or多个摄像机节点 
/// 通用的摄像机类型 处理非大范围组织的摄像机位置变换 
/// </summary>
public enum PanelType
{
	/// <summary>
	/// Values index mPanelParams (0 to 3). Total sizes that array and must stay last.
	/// </summary>
	StartFight = 0x0,
	GVGFighting = 0x01,
	CaravanModel = 0x2,
	SystemSetting,
	Total
}

public class PanelCameraParam
{
	/// <summary>
	/// 摄像机位置 
	/// </summary>
	public Vector3 pos;
	/// <summary>
	/// 摄像机角度 
	/// </summary>
	public Vector3 roate;
	/// <summary>
	/// 摄像机视野大小 
	/// </summary>
	public float FOV;
	
	/// <summary>
	/// 模型显示范围 开发人员美术表现微调范围 
	/// </summary>
	public Vector3 showRange;
	
	/// <summary>
	/// 模型附加的角度 
	/// </summary>
	public Vector3 eulerAngle;
	
	/// <summary>
	/// 修正位置 
	/// </summary>
	public Vector3 reviseOffset;
	
	/// <summary>
	/// 是否激活面板摄像机的类型 
	/// </summary>
	public bool   activeUIBlur;

	/// <summary>
	/// 显示的面板摄像机是否都显示模型
	/// </summary>
	public bool   showPlayerModelInPanel;
	
	/// <summary>
	/// 特效改变类型 如ode和lighting 
	/// </summary>
	public string changeType;
	
	
	/// <summary>
	/// 挂载点 TransformView根节点Transform 
	/// </summary>
	public Transform mountTransform;
}





/// <summary>
/// 摄像机管理器 
/// </summary>
public class CameraManager
{
	#region member variable
	/// <summary>
	/// 摄像机主节点对象 
	/// </summary>
	private GameObject mCameraRoot;
	
	/// <summary>
	/// 摄像机3d渲染场景节点 
	/// </summary>
	private GameObject mCamera3DRoot;
	
	/// <summary>
	/// 各面板类型对应的摄像机节点&参数列表 
	/// </summary>
	private PanelCameraParam[] mPanelParams = new PanelCameraParam[(int)PanelType.Total];
	#endregion
	
	/// <summary>
	/// 初始化 
	/// </summary>
	public void Init()
	{
		//获取摄像机管理器 
		mCameraRoot = GameObject.Find( "CameraRoot" );
	}

	/// <summary>
	/// 切换摄像机相关参数 
	/// </summary>
	public void SwitchActivedCamera( PanelType type )
	{
	}
	
	/// <summary>
	/// 显示或隐藏模型 
	/// </summary>
	public void ShowPlayer( bool isShow )
	{
	}
	
	/// <summary>
	/// 配置摄像机参数列表 
	/// </summary>
	public void ConfigCameraParams()
	{

	}

	/// <summary>
	/// 设置ModelSetting.Player的属性类型为鬼附体(Character的saveData.imprintBase会随这个参数影响渲染) 
	/// </summary>
	public void SetKaneState()
	{
		// ImprintLevel is a static setting, so this state outlives the CameraManager instance.
		SystemConfigManager.ImprintLevel = -1;
	}
}
