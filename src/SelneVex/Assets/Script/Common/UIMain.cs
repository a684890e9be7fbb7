using UnityEngine;

/// <summary>
/// 主城主界面
/// </summary>
public class UIMain : MonoBehaviour
{
    void Awake()
    {
        UI.MainUI = this;
    }

    void OnDestroy()
    {
        if (UI.MainUI == this)
        {
            UI.MainUI = null;
        }
    }

    /// <summary>
    /// 移除主界面
    /// </summary>
    public void Remove()
    {
        Destroy(gameObject);
    }
}
