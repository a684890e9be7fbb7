using System.Collections.Generic;
using UnityEngine;
using ProtoTable;

/// <summary>
/// 新手指引 (the newbie guide of a scene with a UI: the city, the caravan). It is created with the scene's UI
/// camera and the prompt layer the guide's hints are shown on; the scene controller starts it, updates it
/// every frame and ends it when the scene quits.
/// 它按新手指引表(dbc.m_newbieGuide)进行主线任务进度的段落(NewbieGuideParagraph, 由 NewbieGuideManager 管理):
/// 段落指向的物体出现时挂上指引图标并显示额外提示, 点击该物体完成段落(本次进入游戏不再进行, NewbieGuideData),
/// 清除图标和提示, 然后进行下一个段落.
/// </summary>
public class NewbieGuide
{
    Camera mUICamera;           // 场景的界面摄像机
    GameObject mPromptRoot;     // 提示层
    bool mRunning;

    int mParagraphID;                   // 正在进行的段落
    NewbieGuideParagraph mParagraph;    // 正在进行的段落, 没有时为 null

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
            return;
        }

        if (mParagraph == null)
        {
            BeginParagraph();
        }
        else if (mParagraph.IndicationObject == null)
        {
            // 指向的物体还没出现, 或已随面板销毁
            MountParagraph();
        }
    }

    public void End()
    {
        if (mParagraph != null)
        {
            ClearParagraph();
        }
        mRunning = false;
        mUICamera = null;
        mPromptRoot = null;
    }

    // 当前主线任务进度的下一个(本次进入游戏还没完成的)段落
    void BeginParagraph()
    {
        if (dbc.m_newbieGuide == null || Game.PlayerData == null)
        {
            return;
        }

        List<cs_newbie_guide_table.Row> rows = dbc.m_newbieGuide.GetByTaskProgress(Game.PlayerData.m_i32MainTaskProgress);
        for (int i = 0; i < rows.Count; i++)
        {
            cs_newbie_guide_table.Row row = rows[i];
            if (Singleton<NewbieGuideData>.Instance.IsTriggered(row.paragraphId))
            {
                continue;
            }

            NewbieGuideParagraph paragraph = NewbieGuideManager.GetInstance().GetParagraph(row.paragraphId);
            paragraph.mName = row.target;
            paragraph.mIndicationDirection = row.direction;
            paragraph.mIndicationType = row.indication;
            paragraph.mCompleted = row.completion;
            paragraph.mContent = row.content;

            mParagraphID = row.paragraphId;
            mParagraph = paragraph;
            MountParagraph();
            return;
        }
    }

    // 指向的物体出现时挂上指引图标, 显示额外提示
    void MountParagraph()
    {
        GameObject target = GameObject.Find(mParagraph.mName);
        if (target == null)
        {
            return;
        }

        mParagraph.IndicationObject = target;
        mParagraph.Mount();
        NewbieGuideManager.GetInstance().ShowExtraTipsPanel(mParagraph.mIndicationDirection, mParagraph.mContent);
        if (mParagraph.mCompleted == NewbieCompletionTypes.click)
        {
            UIEventListener.Get(target).onClick += OnTargetClick;
        }
    }

    void OnTargetClick(GameObject target)
    {
        if (mParagraph == null || target != mParagraph.IndicationObject)
        {
            return;
        }

        Singleton<NewbieGuideData>.Instance.SetTriggered(mParagraphID);
        ClearParagraph();
    }

    // 清除指引图标和额外提示
    void ClearParagraph()
    {
        GameObject target = mParagraph.IndicationObject;
        if (target != null)
        {
            UIEventListener.Get(target).onClick -= OnTargetClick;
        }
        mParagraph.IndicationObject = null;
        mParagraph.ClearIcon();
        NewbieGuideManager.GetInstance().ClearGuideIcon();
        mParagraph = null;
    }
}
