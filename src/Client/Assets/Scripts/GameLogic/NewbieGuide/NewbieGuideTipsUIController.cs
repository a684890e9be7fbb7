using UnityEngine;

namespace USpeedUI
{
	/// <summary>
	/// 新手引导的额外提示面板(界面 UI/Common/Element/NewbieGuideTips): 显示引导段落的内容
	/// </summary>
	public class NewbieGuideTipsUIController : MonoBehaviour
	{
		public UILabel mLabelContent;
	}
}
