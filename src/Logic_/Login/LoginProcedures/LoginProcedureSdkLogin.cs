/*
 * Runs the channel SDK sign-in that produces the player's account id, then decides whether server
 * selection is needed. OnStart registers for LoginTaskSdkLogin, builds the login task that matches
 * the device and channel, and starts it. The chosen task stores the account in Game.CSStart.m_uid
 * and dispatches the event. OnLoginCompleted then goes either straight to querying server info for
 * a returning account or to the server selection procedure.
 */
using UnityEngine;
using TcpProto;

public class LoginProcedureSdkLogin : LoginProcedure
{
    private LoginTask task;

    public LoginProcedureSdkLogin(LoginController controller)
        : base(controller)
    {

    }

    public override void OnStart()
    {
        // This is registered before StartTask because a task may dispatch its completion event
        // while still inside StartTask, as the develop tasks' paths allow.
        RegisterEvent(GameEvent.LoginTaskSdkLogin, OnLoginCompleted);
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
        Debug.Log("bladebeauty::LoginProcedureSdkLogin::OnLoginCompleted, ui camera:" + controller.cameraUI.gameObject.activeInHierarchy.ToString() + ", scene camera:" + controller.cameraScene.gameObject.activeInHierarchy.ToString());

        // Server choice is skipped only when all three conditions hold: the list mode is not
        // register, a previous login record exists, and the uid just signed in equals that
        // record's account name. For example, a different account on the same device falls through
        // to LoginProcedureSelectServer. In register mode selection is always entered, and
        // LoginProcedureSelectServer then jumps straight to auth using the configured address.
        if (config.list_server_mode != LIST_SERVER_MODES.register && controller.LastLoginInfo != null && Game.CSStart.m_uid.Equals(controller.LastLoginInfo.AccountName))
        {
            controller.SwitchProcedure(new LoginProcedureQueryServerInfo(controller));
        }
        else
        {
            controller.SwitchProcedure(new LoginProcedureSelectServer(controller));
        }
    }

    private void BuildTask()
    {
        // A develop device always uses the manual account-entry task, whatever the channel is.
        if (config.device == DEVICE_TYPES.develop)
        {
            task = new LoginTaskDevelopLogin(controller);

            return;
        }

        switch (config.channel)
        {
            case CHANNEL_TYPES.msdk:
                task = new LoginTaskMsdkLogin(controller);
                break;
            case CHANNEL_TYPES.ngame:
                Debuger.Log("new LoginTaskNGameLogin");
                task = new LoginTaskNGameLogin(controller);
                break;
            case CHANNEL_TYPES.zalmevia:
                task = new LoginTaskZalmeviaLogin(controller);
                break;
            case CHANNEL_TYPES.xiaomi:
                task = new LoginTaskXiaoMiLogin(controller);
                break;
            case CHANNEL_TYPES.vietnamese:
                task = new LoginTaskVietnameseLogin(controller);
                break;
            case CHANNEL_TYPES.downjoy:
                task = new LoginTaskDownjoyLogin(controller);
                break;
            case CHANNEL_TYPES.qihoo:
                task = new LoginTaskQihooLogin(controller);
                break;
            case CHANNEL_TYPES.wandoujia:
                task = new LoginTaskWandoujiaLogin(controller);
                break;
            case CHANNEL_TYPES.uc:
                task = new LoginTaskUCLogin(controller);
                break;
            case CHANNEL_TYPES.oppo:
                task = new LoginTaskOppoLogin(controller);
                break;
            case CHANNEL_TYPES.joy:
                task = new LoginTaskJoyLogin(controller);
                break;
            case CHANNEL_TYPES.baidu:
                task = new LoginTaskBaiduLogin(controller);
                break;
            case CHANNEL_TYPES.taiwan:
                task = new LoginTaskTaiwanLogin(controller);
                break;
            case CHANNEL_TYPES.vivo:
                task = new LoginTaskVivoLogin(controller);
                break;
            // These channels and any unmatched value fall back to the develop login panel. This
            // mirrors the mapping in LoginProcedureSdkAuth, so the login and auth steps pick tasks
            // for the same channel.
            case CHANNEL_TYPES.develop:
            case CHANNEL_TYPES.itools:
            default:
                task = new LoginTaskDevelopLogin(controller);
                break;
        }
    }
}
