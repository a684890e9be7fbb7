/*
 * Picks and runs the server-side authentication step of login for the configured device and
 * channel, then moves on to connecting to the game server. OnStart registers for the
 * LoginTaskSdkAuth event, builds a task with BuildTask and starts it. When that task dispatches
 * the event, OnLoginCompleted switches the controller to LoginProcedureConnectGameServer.
 */
using UnityEngine;

public class LoginProcedureSdkAuth : LoginProcedure
{
    private LoginTask task;

    public LoginProcedureSdkAuth(LoginController controller)
        : base(controller)
    {

    }

    public override void OnStart()
    {
        // The listener has to be in place before the task starts, because LoginTaskDevelopAuth
        // dispatches the completion event from inside its own StartTask.
        RegisterEvent(GameEvent.LoginTaskSdkAuth, OnLoginCompleted);
        BuildTask();
        task.StartTask();
    }

    public override void OnUpdate()
    {
    }

    public override void OnEnd()
    {
    }

    private void OnLoginCompleted()
    {
        controller.SwitchProcedure(new LoginProcedureConnectGameServer(controller));
    }

    private void BuildTask()
    {
        // A develop device overrides the channel setting, so every channel value yields
        // LoginTaskDevelopAuth here.
        if (config.device == DEVICE_TYPES.develop)
        {
            task = new LoginTaskDevelopAuth(controller);

            return;
        }

        switch (config.channel)
        {
            case CHANNEL_TYPES.msdk:
                task = new LoginTaskMsdkAuth(controller);
                break;
            case CHANNEL_TYPES.ngame:
                task = new LoginTaskNGameAuth(controller);
                break;
            case CHANNEL_TYPES.zalmevia:
                task = new LoginTaskZalmeviaAuth(controller);
                break;
            case CHANNEL_TYPES.xiaomi:
                task = new LoginTaskXiaoMiAuth(controller);
                break;
            case CHANNEL_TYPES.vietnamese:
                task = new LoginTaskVietnameseAuth(controller);
                break;
            case CHANNEL_TYPES.downjoy:
                task = new LoginTaskDownjoyAuth(controller);
                break;
            case CHANNEL_TYPES.qihoo:
                task = new LoginTaskQihooAuth(controller);
                break;
            case CHANNEL_TYPES.wandoujia:
                task = new LoginTaskWandoujiaAuth(controller);
                break;
            case CHANNEL_TYPES.uc:
                task = new LoginTaskUCAuth(controller);
                break;
            case CHANNEL_TYPES.oppo:
                task = new LoginTaskOppoAuth(controller);
                break;
            case CHANNEL_TYPES.joy:
                task = new LoginTaskJoyAuth(controller);
                break;
            case CHANNEL_TYPES.baidu:
                task = new LoginTaskBaiduAuth(controller);
                break;
            case CHANNEL_TYPES.taiwan:
                task = new LoginTaskTaiwanAuth(controller);
                break;
            case CHANNEL_TYPES.vivo:
                task = new LoginTaskVivoAuth(controller);
                break;
            // Develop, itools and any channel without its own case share the develop task, which
            // reports success without contacting an auth server.
            case CHANNEL_TYPES.develop:
            case CHANNEL_TYPES.itools:
            default:
                task = new LoginTaskDevelopAuth(controller);
                break;
        }
    }
}
