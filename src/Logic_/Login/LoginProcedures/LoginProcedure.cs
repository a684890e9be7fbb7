/// <summary>
/// 登录场景的流程, 由 LoginController.SwitchProcedure 切换
/// </summary>
public abstract class LoginProcedure : SceneProcedure
{
    public LoginProcedure(LoginController controller)
    {
        this.controller = controller;
    }

    public void Start()
    {
        OnStart();
    }

    public void Update()
    {
        OnUpdate();
    }

    public void End()
    {
        OnEnd();
        UnregisterAllEvent();
    }

    public abstract void OnStart();
    public abstract void OnUpdate();
    public abstract void OnEnd();

    protected LoginController controller;
}
