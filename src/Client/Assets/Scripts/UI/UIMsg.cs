namespace GameClient
{
	/// <summary>
	/// 打开界面时带给界面的消息
	/// </summary>
	public class UIMsg
	{
	}
}
