using System.Collections.Generic;
using UnityEngine;
using ProtoTable;

namespace GameClient
{
	/// <summary>
	/// 界面实例管理: 按界面信息(UIInfo)创建和销毁界面, 界面挂在提示层(UI.PromptUI)下, 不遮盖面板栈(GameUI)里的面板
	/// </summary>
	public class CUIManager
	{
		private static CUIManager mInstance;

		public static CUIManager GetInstance()
		{
			if (mInstance == null)
			{
				mInstance = new CUIManager();
			}
			return mInstance;
		}

		/// <summary>
		/// 已创建的界面 
		/// </summary>
		private Dictionary<UIInfo, GameObject> mUIs = new Dictionary<UIInfo, GameObject>();

		/// <summary>
		/// 创建界面, 已创建的直接返回 
		/// </summary>
		public GameObject CreateUI(UIInfo info)
		{
			GameObject obj;
			if (mUIs.TryGetValue(info, out obj) && obj != null)
			{
				return obj;
			}

			Object view = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, info.Path, info.Name);
			obj = view == null ? null : Object.Instantiate(view) as GameObject;
			if (obj == null)
			{
				Debug.LogError("CUIManager: no view " + info.Path + info.Name);
				mUIs.Remove(info);
				return null;
			}

			obj.name = info.Name;
			if (UI.PromptUI != null)
			{
				obj.transform.parent = UI.PromptUI.transform;
			}
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			mUIs[info] = obj;
			return obj;
		}

		/// <summary>
		/// 销毁界面 
		/// </summary>
		public void DestroyUI(UIInfo info)
		{
			GameObject obj;
			if (mUIs.TryGetValue(info, out obj))
			{
				mUIs.Remove(info);
				if (obj != null)
				{
					Object.Destroy(obj);
				}
			}
		}

		/// <summary>
		/// 界面是否已创建(且未随场景销毁) 
		/// </summary>
		public bool IsCreated(UIInfo info)
		{
			GameObject obj;
			return mUIs.TryGetValue(info, out obj) && obj != null;
		}

		/// <summary>
		/// 已创建的界面 
		/// </summary>
		public List<UIInfo> GetCreatedUIs()
		{
			List<UIInfo> infos = new List<UIInfo>();
			foreach (KeyValuePair<UIInfo, GameObject> ui in mUIs)
			{
				if (ui.Value != null)
				{
					infos.Add(ui.Key);
				}
			}
			return infos;
		}

		/// <summary>
		/// 已创建的界面上的控制器(组件) T, 没有时为 null 
		/// </summary>
		public T GetUIController<T>() where T : class
		{
			foreach (GameObject obj in mUIs.Values)
			{
				if (obj == null)
				{
					continue;
				}
				T controller = obj.GetComponent(typeof(T)) as T;
				if (controller != null)
				{
					return controller;
				}
			}
			return null;
		}
	}
}
