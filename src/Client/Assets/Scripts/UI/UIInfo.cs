namespace ProtoTable
{
	/// <summary>
	/// 界面信息: 界面(prefab)在 Resources 里的路径和名字
	/// </summary>
	public class UIInfo
	{
		/// <summary>
		/// 新手引导的额外提示面板 
		/// </summary>
		public static readonly UIInfo NewbieGuideTips = new UIInfo("UI/Common/Element/", "NewbieGuideTips");

		public string Path;
		public string Name;

		public UIInfo(string path, string name)
		{
			Path = path;
			Name = name;
		}
	}
}
