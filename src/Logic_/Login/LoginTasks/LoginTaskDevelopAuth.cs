/*
 * Completes the auth step at once by dispatching LoginTaskSdkAuth, without making a request or
 * storing session data.
 */
using UnityEngine;

public class LoginTaskDevelopAuth : LoginTask
{
    private LoginController mController;

    public LoginTaskDevelopAuth(LoginController controller)
    {
        mController = controller;
    }

    public override void StartTask()
    {
        EventWrapper.Dispatch(GameEvent.LoginTaskSdkAuth);
    }
}
