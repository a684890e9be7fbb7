using UnityEngine;

/// <summary>
/// 列表条的选中底图: SetBg(1) 普通, SetBg(2) 选中
/// </summary>
public class BtnSelect : MonoBehaviour
{
    public UISprite m_kBg;
    public string m_szNormalBg;
    public string m_szSelectBg;

    public void SetBg(int iState)
    {
        m_kBg.spriteName = iState == 2 ? m_szSelectBg : m_szNormalBg;
    }
}
