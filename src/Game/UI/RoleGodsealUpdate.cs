using UnityEngine;

/// <summary>
/// 激活/获得提示(神印套装, 时装...): 显示一段时间后销毁
/// </summary>
public class RoleGodsealUpdate : MonoBehaviour
{
    public UILabel Text;
    public float ShowTime = 2f;

    public void ShowData(string szText)
    {
        Text.text = szText;
        Destroy(gameObject, ShowTime);
    }
}
