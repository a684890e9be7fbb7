using UnityEngine;

/// <summary>
/// 主城任务: 打开功能, 任务提交对话, NPC对话
/// </summary>
public class MissionSystem : MonoBehaviour
{
    public GameObject DialogueRoot;     // 对话框
    public UILabel Title;
    public UILabel Content;
    public UILabel BtnName;
    public GameObject BtnOk;

    uint mSubmitTaskId;                 // 对话框确认时提交的任务, 0为NPC对话

    void Awake()
    {
        UI.Mission = this;
        DialogueRoot.SetActive(false);
        UIEventListener.Get(BtnOk).onClick = OnBtnOkClick;
    }

    void OnDestroy()
    {
        if (UI.Mission == this)
        {
            UI.Mission = null;
        }
    }

    /// <summary>
    /// 打开主城功能(同点击主城功能按钮)
    /// </summary>
    public void OpenFunctionPanel(int functionId)
    {
        cs_city_function_base function = dbc.m_CityTabel.GetFunctionByFunctionId(functionId);
        if (null != function)
        {
            EventWrapper.Dispatch<cs_city_function_base>(GameEvent.MAIN_CITY_CLICK_EVENT, function);
        }
    }

    /// <summary>
    /// 任务提交对话, 确认后提交任务
    /// </summary>
    public void ShowMissionDetail(uint taskId)
    {
        mSubmitTaskId = taskId;
        Title.text = dbc.m_Table.GetMainTaskName(taskId);
        Content.text = ConvertString.Replace(dbc.m_Table.GetMainTaskDialogue(taskId), "\n");
        BtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.MissionSystem_3);
        DialogueRoot.SetActive(true);
    }

    /// <summary>
    /// NPC对话: 在这个NPC处完成的任务
    /// </summary>
    public void ShowNPCDialogue(uint npcId)
    {
        mSubmitTaskId = 0;
        cs_npc_base npc = dbc.m_TableNpc.GetNpcBaseById(npcId);
        Title.text = null != npc ? npc.m_szName : string.Empty;

        string content = string.Empty;
        for (int i = 0; i < Game.PlayerData.m_TaskArray.Count; i++)
        {
            cs_task_base task = Game.PlayerData.m_TaskArray[i] as cs_task_base;
            if (null != task && dbc.m_Table.GetMainTaskCompleteNpcId(task.m_u32ID) == npcId)
            {
                content += (content.Length > 0 ? "\n" : string.Empty) + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.MissionSystem_1,
                    dbc.m_Table.GetMainTaskName(task.m_u32ID), dbc.m_Table.GetMainTaskRoleLevel(task.m_u32ID).ToString());
            }
        }
        Content.text = content;
        BtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.MissionSystem_4);
        DialogueRoot.SetActive(true);
    }

    /// <summary>
    /// 移除任务界面
    /// </summary>
    public void Remove()
    {
        Destroy(gameObject);
    }

    void OnBtnOkClick(GameObject go)
    {
        DialogueRoot.SetActive(false);
        if (mSubmitTaskId != 0)
        {
            Game.PlayerData.m_TaskOperate.m_u32CommandId = ZM_TASK_COMMAND.SUBMIT;
            Game.PlayerData.m_TaskOperate.m_u32TaskId = mSubmitTaskId;
            Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_TASK_OPERATE);
            mSubmitTaskId = 0;
        }
        EventWrapper.Dispatch(GameEvent.LeaveNPC);
    }
}
