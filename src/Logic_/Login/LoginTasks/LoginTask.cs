/// <summary>
/// 登录任务: 登录流程里的一步(某个渠道的SDK登录或登录验证), 由登录流程创建并开始;
/// 完成时派发 GameEvent.LoginTaskSdkLogin / GameEvent.LoginTaskSdkAuth
/// </summary>
public abstract class LoginTask
{
    public abstract void StartTask();
}
