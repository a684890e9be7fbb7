using UnityEngine;

/// <summary>
/// 新手引导的挂载点: 标明这个物体是哪个引导(NewbieMountTargets)要指向的目标
/// </summary>
public class NewbieMountGameObject : MonoBehaviour
{
    public NewbieMountTargets mMountTarget;
}
