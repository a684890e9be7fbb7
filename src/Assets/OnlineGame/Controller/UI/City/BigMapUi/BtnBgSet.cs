using UnityEngine;

/// <summary>
/// 可选中的列表按钮: 选中/取消选中时切换按钮背景
/// </summary>
public class BtnBgSet : MonoBehaviour
{
    public UISprite Background;
    public string NormalSprite;
    public string SelectedSprite;

    public int isselected;      //1 选中, 0 未选中

    /// <summary>
    /// 切换选中状态
    /// </summary>
    public void SetSelected()
    {
        isselected = isselected == 0 ? 1 : 0;
        Background.spriteName = isselected == 1 ? SelectedSprite : NormalSprite;
    }
}
