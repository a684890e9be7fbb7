using UnityEngine;

/// <summary>
/// 时装获得条件列表的一项: 条件描述, 完成标记
/// </summary>
public class TaskConditionItem : MonoBehaviour
{
    public UILabel Desc;
    public GameObject FinishMark;

    public void Init(bool bIsFinish, string des, uint taskID, int taskTypeId)
    {
        Desc.text = (bIsFinish ? "[00ff00]" : "[ffffff]") + des;
        FinishMark.SetActive(bIsFinish);
    }
}
