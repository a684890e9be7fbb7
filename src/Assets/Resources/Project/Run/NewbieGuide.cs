using UnityEngine;

/// <summary>
/// 新手指引 (the newbie guide of a scene with a UI: the city, the caravan). It is created with the scene's UI
/// camera and the prompt layer the guide's hints are shown on; the scene controller starts it, updates it
/// every frame and ends it when the scene quits.
/// </summary>
public class NewbieGuide
{
    Camera mUICamera;           // 场景的界面摄像机
    GameObject mPromptRoot;     // 提示层
    bool mRunning;

    public NewbieGuide(Camera uiCamera, GameObject promptRoot)
    {
        mUICamera = uiCamera;
        mPromptRoot = promptRoot;
    }

    public void Start()
    {
        mRunning = true;
    }

    public void Update()
    {
        if (!mRunning)
        {
            return;
        }

        // 提示层随场景销毁时指引结束
        if (mPromptRoot == null || mUICamera == null)
        {
            mRunning = false;
        }
    }

    public void End()
    {
        mRunning = false;
        mUICamera = null;
        mPromptRoot = null;
    }
}
