/// <summary>
/// 新手引导的挂载点: 助战好友的邀请按钮, 记着它所在的列表项
/// </summary>
public class NewbieMountFightComradeInvite : NewbieMountGameObject
{
    public DragCameraItem mOwner;
}
