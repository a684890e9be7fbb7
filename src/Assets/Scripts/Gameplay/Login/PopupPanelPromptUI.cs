using UnityEngine;

namespace public_tip
{
    /// <summary>
    /// 提示界面(UIPrompt)弹出的面板: UIPrompt.ShowPopupPanel 给出的 PopupPanel
    /// </summary>
    public class PopupPanelPromptUI : MonoBehaviour
    {
    }
}
