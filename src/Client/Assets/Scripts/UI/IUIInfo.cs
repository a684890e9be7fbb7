namespace GameClient
{
	/// <summary>
	/// 界面对象的基类: 创建(并显示)和销毁
	/// </summary>
	public class IUIInfo
	{
		//创建和显示对象 
		public virtual void Create()
		{
		}

		//销毁 
		public virtual void Destroy()
		{
		}
	}
}
