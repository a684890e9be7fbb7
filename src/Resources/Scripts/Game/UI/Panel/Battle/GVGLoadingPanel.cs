using UnityEngine;

/// <summary>
/// 军团战中途加入时的数据同步面板 (UIPrompt.CreateGVGLoadingPanel): 回放已进行的战斗时显示进度(百分比), 同步完成时关闭
/// </summary>
public class GVGLoadingPanel : MonoBehaviour
{
    public UILabel labelProgress;

    void Awake()
    {
        EventWrapper.Register<float>(GameEvent.UpdateGVGLoading, OnUpdateLoading);
        EventWrapper.Register(GameEvent.CloseGVGLoadingPanel, OnClose);
    }

    void OnDestroy()
    {
        EventWrapper.Unregister<float>(GameEvent.UpdateGVGLoading, OnUpdateLoading);
        EventWrapper.Unregister(GameEvent.CloseGVGLoadingPanel, OnClose);
    }

    private void OnUpdateLoading(float fPercent)
    {
        labelProgress.text = (int)fPercent + "%";
    }

    private void OnClose()
    {
        UI.PromptUI.DestroyGVGLoadingPanel();
    }
}
