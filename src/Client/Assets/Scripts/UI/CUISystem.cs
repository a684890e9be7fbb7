using System.Collections.Generic;
using ProtoTable;

namespace GameClient
{
	/// <summary>
	/// 界面系统: 打开/关闭界面; PopUI 打开的界面记在界面栈里, PopAllUI 清掉它们
	/// </summary>
	public class CUISystem
	{
		private static CUISystem mInstance;

		public static CUISystem GetInstance()
		{
			if (mInstance == null)
			{
				mInstance = new CUISystem();
			}
			return mInstance;
		}

		/// <summary>
		/// 界面栈, 栈顶在末尾 
		/// </summary>
		private List<UIInfo> mUIStack = new List<UIInfo>();

		public void OpenUI(UIInfo info, UIMsg msg)
		{
			CUIManager.GetInstance().CreateUI(info);
		}

		public void PopUI(UIInfo info, UIMsg msg)
		{
			OpenUI(info, msg);
			mUIStack.Remove(info);
			if (IsUIOpend(info))
			{
				mUIStack.Add(info);
			}
		}

		public void PopAllUI()
		{
			for (int i = mUIStack.Count - 1; i >= 0; i--)
			{
				CUIManager.GetInstance().DestroyUI(mUIStack[i]);
			}
			mUIStack.Clear();
		}

		public void CloseUI(UIInfo info)
		{
			mUIStack.Remove(info);
			CUIManager.GetInstance().DestroyUI(info);
		}

		/// <summary>
		/// 关闭所有打开的界面 
		/// </summary>
		public void CloseCommonPanel()
		{
			PopAllUI();
			foreach (UIInfo info in CUIManager.GetInstance().GetCreatedUIs())
			{
				CUIManager.GetInstance().DestroyUI(info);
			}
		}

		public bool IsUIOpend(UIInfo info)
		{
			return CUIManager.GetInstance().IsCreated(info);
		}
	}
}
