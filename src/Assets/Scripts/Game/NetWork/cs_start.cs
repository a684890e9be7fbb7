/*
 * A Unity component that survives scene loads. It holds the login and connection settings and
 * turns every packet received from the game server into updates of the shared player data and game
 * events. Each frame, Update drains the network receive queue and looks up a handler by packet id
 * in a table built once in Awake. Each handler casts the packet to its concrete type, writes it
 * into m_PlayerData and dispatches GameEvent notifications for the UI; some handlers also show
 * prompts or start a scene load. A player object must exist (InitPlayer) before
 * Connect2GameServer, which resets that player's packet encoder and opens the connection that
 * Update polls. A one-shot error log hook and the TSS SDK, stepped through m_TssState by Start,
 * EnterWorld, Update and pause handling, run alongside the packet path.
 */
using System;
using LitJson;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using TcpProto;

/// <summary>
/// CS数据处理
/// </summary>
public class cs_start : MonoBehaviour
{
    #region 成员变量
    /// <summary>
    /// Handler table indexed by server packet id, filled by InitFnEvent. A null slot means packets
    /// with that id are received and then dropped without any effect.
    /// </summary>
    private FNOnEvent[] pOnEvent;

    /// <summary>
    /// Address used by Connect2GameServer when it opens a new cs_network. Both the address and the
    /// port must be set before that call, because they are read only at connect time.
    /// </summary>
    public string m_serverIp;
    public int m_serverPort;
    public string m_serverName;
    /// <summary>
    /// Public flag not read in this class; the code that reads it lives elsewhere.
    /// </summary>
    public bool m_chatFree = false;
    public string m_authSessionSign = string.Empty;
    public string m_uid;
    public string m_ouid;
    public int m_serverId;
    /// <summary>
    /// Session fields stored here for other code; this class only reads m_serverId, m_uid and
    /// m_serverName, in the auth, enter-world and TSS paths.
    /// </summary>
    public ulong m_authSessionUTC;
    public ulong m_currentRoleId;
    /// <summary>
    /// When true and a player exists, OnGUI draws a small green button that calls
    /// m_csPlayer.CreateFile on each press.
    /// </summary>
    public bool m_bSavePacket = false;
    /// <summary>
    /// Copied into Debuger.IsDebug once in Awake. Changing the field afterwards has no effect
    /// through this class.
    /// </summary>
    public bool openDebugLog = false;

    /// <summary>
    /// Applied as the target frame rate in Awake. Start then sets the target to a fixed 30, so
    /// after Start the rate in effect is 30 whatever this field holds.
    /// </summary>
    public int m_i32FrameRate = 30;

    /// <summary>
    /// Managed id of the thread that ran Awake, which is Unity's main thread. Other code can
    /// compare against it before touching Unity objects.
    /// </summary>
    public int MainThreadId;
    /// <summary>
    /// Current server connection. It is null until Connect2GameServer runs and again after
    /// OnApplicationQuit, and Update only polls packets while it is non-null.
    /// </summary>
    public cs_network m_network;

    public cs_player m_csPlayer;
    /// <summary>
    /// Sync id from the most recent SYNC_START packet. The character handlers pass it to the player
    /// data update methods, and they treat 0 as the player's own role. SYNC_END resets it to
    /// MY_ROLE, so packets outside a sync block are applied to the own role.
    /// </summary>
    public int m_i32SyncType;
    public cs_player_data m_PlayerData;
    public uint m_u32RegisterChannel = 0;
    public uint m_u32InstallChannel = 0;
    /// <summary>
    /// Login state. The auth session handler sets it to LOGIN_FAIL before it looks at the server's
    /// result code.
    /// </summary>
    public ZM_STATE m_State = ZM_STATE.NONE;

    public bool m_blMesh = false;

    //login info
    public string m_loginHistoryExtData = string.Empty;

    /// <summary>
    /// Read by OnEventRoles, which multiplies it by 1000 before passing it to
    /// DeviceProxy.SetRegisterTime.
    /// </summary>
    public long roleEnumTime = 0;
    /// <summary>
    /// While true, campaign fight answers and fight data packets are acknowledged and discarded, so
    /// a running battle's data isn't replaced.
    /// </summary>
    public bool IsInBattle = false;
    public Return2LoginTypes m_return2LoginType = Return2LoginTypes.None;

    private LOGIN_STEP m_loginStep = LOGIN_STEP.NONE;

    /// <summary>
    /// While true, Update neither dispatches server packets nor collects TSS data. Packets stay
    /// queued in m_network until the flag is cleared.
    /// </summary>
    private bool m_isPreloading = false;

    //login info
    //MSDK
    public MsdkUserInfo m_msdkUserInfo = new MsdkUserInfo();

    //iTools
    public string m_itoolsSessionId = string.Empty;

    //ngame
    public NGameLoginInfo m_ngameUserInfo = new NGameLoginInfo();

    //xiaomi
    public XiaoMiLoginInfo m_xiaomiUserInfo = new XiaoMiLoginInfo();

    //downjoy
    public DownjoyLoginInfo m_downjoyUserInfo = new DownjoyLoginInfo();

    //BAIDU
    public BaiduLoginInfo m_baiduUserInfo = new BaiduLoginInfo();

    //360
    public QihooLoginInfo m_qihooUserInfo = new QihooLoginInfo();

    //UC
    public UCLoginInfo m_ucUserInfo = new UCLoginInfo();

    //vivo
    public VivoLoginInfo m_vivoUserInfo = new VivoLoginInfo();

    //OPPO
    public OppoLoginInfo m_oppoUserInfo = new OppoLoginInfo();

    //joy
    public JoyLoginInfo m_joyUserInfo = new JoyLoginInfo();

    //WANDOUJIA
    public WandoujiaLoginInfo m_wandoujiaUserInfo = new WandoujiaLoginInfo();

    //VIETNAMESE
    public VietnameseLoginInfo m_VietnameseUserInfo = new VietnameseLoginInfo();

    //EFUN&FUNTODAY
    public ZalmeviaLoginInfo m_zalmeviaUserInfo = new ZalmeviaLoginInfo();

    //MSDK login type
    private MSDK_LOGIN_TYPE m_msdkLoginType = MSDK_LOGIN_TYPE.QQ;

    //TAIWAN
    public TaiwanLoginInfo m_taiwanUserInfo = new TaiwanLoginInfo();

    //data
    private int m_maxCityPopulation = 10;
    private int m_maxCityDress = 3;

    // TSS
    private int m_i32TssFrames;
    /// <summary>
    /// TSS progress counter. It is 0 before init and set to 1 by Start after TssSdkInit on Android
    /// or iOS. EnterWorld sets it to 2 once user info is registered on the QQ or WX login path.
    /// Report collection requires a value above 1; pause forwarding requires a value above 0.
    /// </summary>
    public int m_TssState = 0;
    #endregion

    #region 成员属性

    public MSDK_LOGIN_TYPE MsdkLoginType
    {
        get { return m_msdkLoginType; }
        set { m_msdkLoginType = value; }
    }

    public LOGIN_STEP loginStep
    {
        get { return m_loginStep; }
        set { m_loginStep = value; }
    }

    public int maxCityPopulation
    {
        get { return m_maxCityPopulation; }
        set { m_maxCityPopulation = value; }
    }

    public int maxCityDress
    {
        get { return m_maxCityDress; }
        set { m_maxCityDress = value; }
    }

    /// <summary>
    /// Backing flag for the packet-dispatch pause in Update; see m_isPreloading.
    /// </summary>
    public bool isPreloading
    {
        get { return m_isPreloading; }
        set { m_isPreloading = value; }
    }

    #endregion

    #region error log

    /// <summary>
    /// Static, so it is shared by the whole process. It turns false on the first Error or Exception
    /// log, and every later error is then ignored by DebugLogCallback unless something resets it.
    /// </summary>
    public static bool m_firstException = true;
    /// <summary>
    /// Device description attached to bug reports. While it is null, ReportBug sends empty model,
    /// manufacturer and OS fields.
    /// </summary>
    public static DeviceBaseInfo m_deviceBaseInfo = null;
    public static TLogBaseInfo m_TLogBaseInfo = null;

    /// <summary>
    /// Log hook registered in Awake. It acts only once per process, on the first message of type
    /// Error or Exception; warnings and normal logs return immediately. That first error is
    /// optionally reported over HTTP and, on Android, written to a file.
    /// </summary>
    private static void DebugLogCallback(string logString, string stackTrace, LogType type)
    {
        if (type != LogType.Error && type != LogType.Exception )
            return;

        // The flag is cleared before any reporting is attempted. If ReportBug or the file write
        // itself logs an error, the hook returns here instead of recursing.
        if (!m_firstException)
            return;

        m_firstException = false;
        // The network report is skipped when no bug report URL is configured. The local Android
        // file is written either way.
        if (!string.IsNullOrEmpty(config.url_bug_report))
            ReportBug(type.ToString(), m_deviceBaseInfo, logString, stackTrace);

        if (config.device == DEVICE_TYPES.android)
        {
            if (!Directory.Exists("/sdcard/bladebeauty_exception"))
                Directory.CreateDirectory("/sdcard/bladebeauty_exception");
            // The log entry is local time, a tab and the message, then a "stack trace:" line and
            // the trace, joined with CRLF line breaks.
            string strLog = System.DateTime.Now.ToLocalTime() + "\t" + logString + "\r\n";
            strLog += "stack trace:\r\n";
            strLog += stackTrace;
            // WriteAllText replaces the file, so the file holds only the latest captured error.
            // With the once-only flag, that is the first error of the current run.
            File.WriteAllText("/sdcard/bladebeauty_exception/exception.log", strLog);
        }
    }

    #region bug report
    /// <summary>
    /// Collects the six per-report values plus the build version, device type and channel from
    /// config into the query parameters for the exception report. Dictionary.Add throws on a
    /// duplicate key, so each key may appear only once here.
    /// </summary>
    private static Dictionary<string, string> BuildBugParamList(string deviceModel, string deviceManufacturer, string deviceOsVersion, string category, string desc, string stack_walk)
    {
        Dictionary<string, string> paramList = new Dictionary<string, string>();
        paramList.Add("device_model", deviceModel);
        paramList.Add("device_manufacturer", deviceManufacturer);
        paramList.Add("device_os", deviceOsVersion);
        paramList.Add("category", category);
        paramList.Add("desc", desc);
        paramList.Add("stack_walk", stack_walk);
        paramList.Add("version", config.version);
        paramList.Add("platform", config.device.ToString());
        paramList.Add("channel", config.channel.ToString());

        return paramList;
    }

    /// <summary>
    /// Joins the pairs into a query string in dictionary enumeration order. It puts "&amp;" before
    /// every pair except the first, so {category=Error, desc=x} becomes
    /// "category=Error&amp;desc=x". An empty dictionary yields an empty string. Keys and values are
    /// appended exactly as given.
    /// </summary>
    private static string BuildUrlParam(Dictionary<string, string> paramList)
    {
        string param = string.Empty;

        bool firstParam = true;
        // The firstParam flag replaces a trailing-separator trim: a separator is written only
        // after something has already been appended.
        foreach (KeyValuePair<string, string> kv in paramList)
        {
            if (!firstParam)
            {
                param += "&";
            }
            else
            {
                firstParam = false;
            }

            param += kv.Key + "=" + kv.Value;
        }

        return param;
    }

    /// <summary>
    /// Builds the parameter set, appends it to config.url_bug_report + "/exception_report.php?",
    /// and sends a GET. HttpRequest.SyncGet is called synchronously, so the calling thread waits
    /// for the request to finish. The response is read into a local and discarded.
    /// </summary>
    public static void ReportBug(string category, DeviceBaseInfo deviceInfo, string desc, string stack_walk)
    {
        string deviceModel = string.Empty;
        string deviceManufacturer = string.Empty;
        string deviceOsVersion = string.Empty;

        // A null deviceInfo is allowed: the three device fields then stay empty strings and the
        // report is still sent.
        if (deviceInfo != null)
        {
            deviceModel = deviceInfo.device_model;
            deviceManufacturer = deviceInfo.device_manufacturer;
            deviceOsVersion = deviceInfo.os_version;
        }

        Dictionary<string, string> paramList = BuildBugParamList(deviceModel, deviceManufacturer, deviceOsVersion, category, desc, stack_walk);
        string paramStr = BuildUrlParam(paramList);

        string reportUrl = config.url_bug_report + "/exception_report.php?" + paramStr;
        string responseStr = string.Empty;
        HttpRequest.SyncGet(reportUrl, ref responseStr);
    }
    #endregion
    #endregion

    #region 公共函数
    /// <summary>
    /// Unity calls Awake before Start. Here it publishes this instance as Game.CSStart and records
    /// the main thread. It prepares the event dispatcher, GM tooling and the log hook, applies
    /// saved audio and graphics settings, and builds the packet handler table. Because the handler
    /// table is built here, packets can be dispatched as soon as a connection exists.
    /// </summary>
    void Awake()
    {
        Game.CSStart = this;
        MainThreadId = Thread.CurrentThread.ManagedThreadId;

        // The event dispatcher is initialized before anything below can dispatch events through
        // it.
        Singleton<EventDispatcher>.Instance.Initialize(200);

        Debuger.IsDebug = openDebugLog;

        //initialize gm tool
        Game.NetworkRequest.GMOperateInit();

        //最开始的时候才注册全局Log回调，这样，如果第一次遇到exception后，会依据m_firstException变量的值，不再回调，默认值为true
        //这么做的目的是,因为很可能遇到第一次exception后的信息都不怎么不重要，默认是第一次遇到异常信息时注册回调，并捕获此异常信息
        Application.RegisterLogCallback(DebugLogCallback);

        // Superseded by the fixed value of 30 set in Start; see m_i32FrameRate.
        Application.targetFrameRate = m_i32FrameRate;
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
        // The audio state comes from PlayerPrefs "SoundConfig", defaulting to 1 when no value has
        // been saved, and is cast straight to AudioState.
        Audior.audioSate = (AudioState)PlayerPrefs.GetInt("SoundConfig", 1);
        // The stored graphics setting is one-based, so it is shifted down by one. With no saved
        // value the default 1 gives quality level 0, and a saved 3 gives level 2.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("GraphicConfig", 1) - 1);

        // The handler table must exist before Update's first DispatchServerPacket, because OnEvent
        // returns UNKNOWN without dispatching while pOnEvent is null.
        this.InitFnEvent();
        //不随场景销毁
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
        // Hands GlobalScene the end callback. That callback is not used again in this class.
        GlobalScene.m_FnEnd = new Callback(cCommon.End);
        //连接android tss
        if (0 == m_TssState)
        {
            // The TSS SDK is started only on Android and iPhone builds and only while the state is
            // still 0, so a second Start on this object won't initialize it twice. On other
            // platforms m_TssState stays 0, which disables every TSS path below.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // The return value of the init call is not checked: the state moves to 1 whatever
                // it returns.
                uint ret = TssSdk.TssSdkInit(2552);
                m_TssState = 1;
            }
        }

        // Overrides the frame rate Awake applied from m_i32FrameRate. The 90-frame TSS interval in
        // CollectTssData is measured against this rate.
        Application.targetFrameRate = 30;
        //DataEye
        DataEyeSDK.agentStart();
    }

    // Update is called once per frame
    void Update()
    {
        // The frame counter advances on every frame, even while no connection exists or preloading
        // is active. CollectTssData resets it.
        m_i32TssFrames ++;
        // Packets are consumed only while connected and not preloading. Thread-posted events below
        // are dispatched every frame regardless.
        if (m_network != null && !isPreloading)
        {
            DispatchServerPacket();
            CollectTssData();
        }

        // Runs work queued by other threads on the main thread, after the frame's server packets
        // have been handled.
        Singleton<ThreadEventDispatcher>.Instance.DispatchAll();
    }

    /// <summary>
    /// Drains the receive queue completely in one frame. Recv is called until it returns null, and
    /// each packet is handled in arrival order before the next is fetched. Packet handling
    /// therefore stays on the main thread, and one burst of packets can make a single frame long.
    /// </summary>
    private void DispatchServerPacket()
    {
        cs_packet_event_base pEventPacket = m_network.Recv();
        while (pEventPacket != null)
        {
            // The wait indicator keyed by this packet id is hidden before the handler runs. A
            // handler that opens a new wait therefore isn't cancelled by its own reply.
            PublicTipPanel.HideWaitData((ZM_SPID)pEventPacket.m_u32PacketID);
            this.OnEvent(pEventPacket);
            pEventPacket = this.m_network.Recv();
        }
    }

    /// <summary>
    /// Sends anti-cheat report data to the server at most once every 91 frames, roughly every three
    /// seconds at the 30 fps target. It runs only while a player object exists and the TSS state
    /// has reached 2.
    /// </summary>
    private void CollectTssData()
    {
        // The counter is reset inside this block only. While the player is missing, the counter
        // keeps growing, and collection fires on the first frame the player appears.
        if (m_i32TssFrames > 90 && m_csPlayer != null && m_PlayerData != null)
        {
            int nDataLen = 0;
            m_i32TssFrames = 0;
            // State 2 is reached only in OnEventEnterWorld, which also allocates
            // m_TssAntiDataInfo. That object must exist before the fields below are written.
            if (m_TssState > 1)
            {
                IntPtr tss = TssSdk.tss_get_report_data();
                if (tss != IntPtr.Zero)
                {
                    TssSdk.AntiDataInfo Data = new TssSdk.AntiDataInfo();
                    // The native report structure is read by hand: a 16-bit length at offset 0,
                    // then a pointer at offset 2. The pointer is 8 bytes wide on 64-bit builds and
                    // 4 bytes wide otherwise, so the matching Marshal read is chosen here.
                    if (TssSdk.Is64bit())
                    {
                        Int64 num = Marshal.ReadInt64(tss, sizeof(UInt16));
                        m_PlayerData.m_TssAntiDataInfo.anti_data = (IntPtr)(num);
                        m_PlayerData.m_TssAntiDataInfo.anti_data_len = (UInt16)(Marshal.ReadInt16(tss, 0));
                    }
                    else
                    {
                        Int32 num = Marshal.ReadInt32(tss, sizeof(UInt16));
                        m_PlayerData.m_TssAntiDataInfo.anti_data = (IntPtr)(num);
                        m_PlayerData.m_TssAntiDataInfo.anti_data_len = (UInt16)(Marshal.ReadInt16(tss, 0));
                    }
                    // The outgoing packet is built from m_PlayerData.m_TssAntiDataInfo, which now
                    // points into the native report. Sending must therefore happen before the
                    // report is freed on the next line.
                    m_csPlayer.SendPacket(ZM_CPID.ZM_CID_TSS_DATA);
                    // Releases the native report after its contents have been sent. Reading
                    // anti_data after this point would touch freed memory.
                    TssSdk.tss_del_report_data(tss);
                }
            }
        }
    }

    /// <summary>
    /// Developer-only overlay. The button is drawn only while m_bSavePacket is set and a player
    /// exists, and each click triggers one CreateFile.
    /// </summary>
    void OnGUI()
    {
        if (m_csPlayer != null && m_bSavePacket)
        {
            GUI.color = Color.green;
            if (GUI.Button(new Rect(2, 2, 56, 22), "保存包"))
            {
                m_csPlayer.CreateFile();
            }
        }
    }

    /// <summary>
    /// Forwards pause and resume to the TSS SDK once it has been initialized, and to the analytics
    /// agent always. It then mutes all audio only when the saved audio state is CLOSE_ALL.
    /// </summary>
    void OnApplicationPause(bool bPause)
    {
        if (m_TssState > 0)
        {
            if (bPause)
                TssSdk.TssSdkSetGameStatus(TssSdk.EGAMESTATUS.GAME_STATUS_BACKEND);
            else
                TssSdk.TssSdkSetGameStatus(TssSdk.EGAMESTATUS.GAME_STATUS_FRONTEND);
        }
        // 数据眼pause
        DataEyeSDK.agentOnPauseAndroid(bPause);

        // Runs on both pause and resume, so resuming with audio set to anything other than
        // CLOSE_ALL unpauses the listener.
        AudioListener.pause = (AudioState.CLOSE_ALL == Audior.audioSate);
    }

    public void GcCollect()
    {
        System.GC.Collect();
    }

    #endregion

    #region 初始化服务器事件
    /// <summary>
    /// Builds the dispatch table from packet id to handler. The array has ZM_SID_END slots and
    /// starts all null. Only the ids assigned below get handlers; any other id that arrives is
    /// ignored. A new server packet type needs a line here, or its handler will never run.
    /// </summary>
    private void InitFnEvent()
    {
        // The array length is ZM_SID_END, so every packet id passed to OnEvent must be below that
        // value or the index is out of range.
        pOnEvent = new FNOnEvent[(int)ZM_SPID.ZM_SID_END];
        for (int i = 0; i < (int)ZM_SPID.ZM_SID_END; i++)
        {
            pOnEvent[i] = null;
        }
        pOnEvent[(int)ZM_SPID.ZM_SID_AUTH_SESSION] = OnEventAuthSession;
        pOnEvent[(int)ZM_SPID.ZM_SID_CREATE_ROLE] = OnEventCreateRole;
        pOnEvent[(int)ZM_SPID.ZM_SID_ROLE_BASEATTR] = OnEventRoleBaseAttr;
        // SYNC_START and SYNC_END share one handler, which tells them apart by m_u32PacketID.
        pOnEvent[(int)ZM_SPID.ZM_SID_SYNC_START] = OnEventSync;
        pOnEvent[(int)ZM_SPID.ZM_SID_SYNC_END] = OnEventSync;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKAGE_CHAR] = OnEventChar;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKET_CHAR_EQUIP] = OnEventCharEquip;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKET_CHAR_FABAO] = OnEventCharFabao;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKET_CHAR_EQUIP_SET] = OnEventCharEquipSet;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKET_CHAR_SKILL] = OnEventCharSkill;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKET_CHAR_BASE_BATTLE_ATTR] = OnEventCharBaseBattleAttr;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKAGE_ITEM] = OnEventItem;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKAGE_FABAO] = OnEventFabao;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKAGE_CHAT_INFO] = OnEventChatInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKET_BATTLE_ATTR] = OnEventBaseBattleAttr;
        pOnEvent[(int)ZM_SPID.ZM_SID_OPERATE_ANSWER] = OnEventOperateAnswer;
        pOnEvent[(int)ZM_SPID.ZM_SID_RESULT_ANSWER] = OnEventResultAnswer;
        pOnEvent[(int)ZM_SPID.ZM_SID_CONFIG] = OnEventConfig;
        pOnEvent[(int)ZM_SPID.ZM_SID_ROLEATTR] = OnEventRoleAttr;
        pOnEvent[(int)ZM_SPID.ZM_SID_RECOVER] = OnEventRecover;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKAGE_EQUIP_FRAGMENT] = OnEventEquipFragment;
        pOnEvent[(int)ZM_SPID.ZM_SID_EQUIP_LEVELUP_ANSWER] = OnEventEquipLevelupAnswer;
        pOnEvent[(int)ZM_SPID.ZM_SID_EQUIP_DECOMPOSE] = OnEventEquipDecompose;
        pOnEvent[(int)ZM_SPID.ZM_SID_EQUIP_DECOMPOSE_ANSWER] = OnEventEquipDecomposeAnswer;
        // Normal and elite campaign lists share OnEventCampaignNormal; player data is expected to
        // tell them apart from the packet itself.
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_NORMAL] = OnEventCampaignNormal;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_ELITE] = OnEventCampaignNormal;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_FIGHT_ANSWER] = OnEventCampaignFightAnswer;
        pOnEvent[(int)ZM_SPID.ZM_SID_GET_REWARD_ANSWER] = OnEventGetRewardAnswer;
        pOnEvent[(int)ZM_SPID.ZM_SID_GET_EVOLUTION_ANSWER] = OnEventGetEvolutionAnswer;
        pOnEvent[(int)ZM_SPID.ZM_SID_SEARCH_UPDATE] = OnEventSearchUpdate;
        pOnEvent[(int)ZM_SPID.ZM_SID_SEARCH_DROP] = OnEventSearchDrop;
        pOnEvent[(int)ZM_SPID.ZM_SID_FIGHT_DATA] = OnEventFightData;
        pOnEvent[(int)ZM_SPID.ZM_SID_EQUIP_SKILL_LEVELUP_TABLE] = OnEventEquipSkillLevelupTable;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKAGE_EQUIP_FRAGMENT_ATTR] = OnEventEquipFragmentAttr;
        pOnEvent[(int)ZM_SPID.ZM_SID_HORSE_UPGRAD_MATERIAL] = OnEventHorseUpgradMaterial;
        pOnEvent[(int)ZM_SPID.ZM_SID_HORSE] = OnEventHorse;
        pOnEvent[(int)ZM_SPID.ZM_SID_HORSE_OPERATE_ANSWER] = OnEventHorseOperateAnswer;
        pOnEvent[(int)ZM_SPID.ZM_SID_CHAR_LEVELUP_INFO] = OnEventCharLevelupInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_PURCHASE_INFO] = OnEventPurchaseInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_FIGHT_FRIEND_LIST] = OnEventFightFriendInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_MESSAGE] = OnEventFightMessage;
        pOnEvent[(int)ZM_SPID.ZM_SID_GOD_LEVEL_INFO] = OnEventGodLevelInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_FIGHT_GOD_RESULT] = OnEventFightGodResult;
        pOnEvent[(int)ZM_SPID.ZM_SID_PURCHASE_ANSWER] = OnEventPurchaseAnswer;
        pOnEvent[(int)ZM_SPID.ZM_SID_LOTTERY_INFO] = OnEventLotteryInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_REWARD_SYSTEM_INFO] = OnEventRewardSystemInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_END_FIGHT] = OnEventEndFight;
        pOnEvent[(int)ZM_SPID.ZM_SID_ARENA_INFO] = OnEventArenaInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_DATA] = OnEventData;
        pOnEvent[(int)ZM_SPID.ZM_SID_DISCONNECT] = OnEventDisconnect;
        pOnEvent[(int)ZM_SPID.ZM_SID_ENTERWORLD] = OnEventEnterWorld;
        pOnEvent[(int)ZM_SPID.ZM_SID_OTHER_ROLE_ENTERWORLDSCENES] = OnEventOtherRoleEnterWorldScenes;
        pOnEvent[(int)ZM_SPID.ZM_SID_OTHER_ROLE_LEAVEWORLDSCENES] = OnEventOtherRoleLeaveWorldScenes;
        pOnEvent[(int)ZM_SPID.ZM_SID_ROLE_MOVE] = OnEventOtherRoleMove;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKAGE_ROLELIST] = OnEventOtherRoleList;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKAGE_NPC] = OnEventNpcList;
        pOnEvent[(int)ZM_SPID.ZM_SID_TASK_INFO] = OnEventTaskInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_OTHER_ROLE_UPDATE] = OnEventOtherRoleUpdate;
        pOnEvent[(int)ZM_SPID.ZM_SID_OPEN_SERVER_ACTIVITY_INFO] = OnEventOsaInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_RANKING_INFO] = OnEventRankingInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_SYSTEM_SCREEN_NOTIFY] = OnEventSystemScreenNotify;
        pOnEvent[(int)ZM_SPID.ZM_SID_INVEST_INFO] = OnEventInvestInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_SYSTEM_NOTIFY] = OnEventSystemNotify;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_GUARD] = OnEventCampaignGuard;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_ENDLESS] = OnEventCampaignEndless;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_FAST] = OnEventCampaignFast;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_FAST_RANK] = OnEventCampaignFastRank;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKAGE_FASHION] = OnEventPackageFashion;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_GUARD_RANK] = OnEventCampaignGuardRank;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_ENDLESS_RANK] = OnEventCampaignEndlessRank;
        pOnEvent[(int)ZM_SPID.ZM_SID_FAST_REWARD_UPDATE] = OnEventFastRewardUpdate;
        pOnEvent[(int)ZM_SPID.ZM_SID_FAST_REWARD_RESP] = OnEventFastRewardResp;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKAGE_GUILD_BASE_INFO] = OnEventUnionList;
        pOnEvent[(int)ZM_SPID.ZM_SID_GUILD_OPERATE_ANSWER] = OnEventUnionOperate;
        pOnEvent[(int)ZM_SPID.ZM_SID_PACKAGE_GUILD_INFO] = OnEventUnionInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_CONTROL_COMMAND] = OnEventControlCommand;
        pOnEvent[(int)ZM_SPID.ZM_SID_MULTI_PLAYER_FRAME_SYNC] = OnEventMultiPlayerFrameSync;
        pOnEvent[(int)ZM_SPID.ZM_SID_MY_ROLES] = OnEventRoles;
        pOnEvent[(int)ZM_SPID.ZM_SID_TEAM_OPERATE_ANSWER] = OnEventTeamOperateAnswer;
        pOnEvent[(int)ZM_SPID.ZM_SID_TEAM_LIST_ANSWER] = OnEventTeamListAnswer;
        pOnEvent[(int)ZM_SPID.ZM_SID_TEAM_INFO_ANSWER] = OnEventTeamInfoAnswer;
        pOnEvent[(int)ZM_SPID.ZM_SID_TEAM_CAMPAIGN_INFO] = OnEventTeamCampaignInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_UNION_MSG] = OnEventUnionMsg;
        pOnEvent[(int)ZM_SPID.ZM_SID_EQUIP_RECOMMEND] = OnEventEquipRecommend;
        pOnEvent[(int)ZM_SPID.ZM_SID_ACTIVITY_GUILD_FIGHT_INFO] = OnEventGVGInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_CHECK_ROLE] = OnEventPlayerState;
        pOnEvent[(int)ZM_SPID.ZM_SID_OSA_ONLINE_EQUIP] = OnEventDailyGiftEquip;
        pOnEvent[(int)ZM_SPID.ZM_SID_FASHION_UPGRADE] = OnEventFashionUpgrade;
        pOnEvent[(int)ZM_SPID.ZM_SID_GM_NOTIFY] = OnEventGMNotify;
        pOnEvent[(int)ZM_SPID.ZM_SID_GUILD_TB_CALLING] = OnEventPartyInviteState;
        pOnEvent[(int)ZM_SPID.ZM_SID_LOGIN_NOTIFY] = OnEventLoginNotify;
        pOnEvent[(int)ZM_SPID.ZM_SID_VIP_INFO] = OnEventVIPPrerogative;
        pOnEvent[(int)ZM_SPID.ZM_SID_CHARGE_LIST] = OnEventGameRecharge;
        pOnEvent[(int)ZM_SPID.ZM_SID_MONTHCARD_INFO] = OnEventMonthCardInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_CD_INFO] = OnEventCDInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_CHAGRE_BACK_REWARD] = OnEventRechargeCompensate;
        pOnEvent[(int)ZM_SPID.ZM_SID_MULTI_PLAYER_DATA] = OnEventMultiPlayerData;
        pOnEvent[(int)ZM_SPID.ZM_SID_MULTI_PLAYER_ADD] = OnEventMultiPlayerAdd;
        pOnEvent[(int)ZM_SPID.ZM_SID_GOD_SEAL_PACKAGE_EVENT] = OnEventRunestoneItem;
        pOnEvent[(int)ZM_SPID.ZM_SID_GOD_SEAL_OPERATE_RESULT] = OnEventRunestoneOperate;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_HORSE_ENDLESS] = OnEventCampaignMountFight;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_QIN_GUARD] = OnEventCampaignQinNa;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_HORSEENDLESS_RANK] = OnEventCampaignMountFightRank;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAR_OPERATE_RESULT] = OnEventCaravanOperate;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAR_SYS_EVENT] = OnEventCaravanEvent;
        pOnEvent[(int)ZM_SPID.ZM_SID_BACK_LOGIN_REWARD] = OnEventPlayerReturnReward;
        pOnEvent[(int)ZM_SPID.ZM_SID_VIGOR_TO_EXP] = OnEventUpdateVigorOverflowGetback;
        pOnEvent[(int)ZM_SPID.ZM_SID_CHARGE_RECORD_VAL] = OnEventRechargeMask;
        pOnEvent[(int)ZM_SPID.ZM_SID_RUNESTONE_LOTTERY_UPDATE] = OnEventRunestoneLottery;
        pOnEvent[(int)ZM_SPID.ZM_SID_SPECIAL_ITEM] = OnEventSpecialItem;
        pOnEvent[(int)ZM_SPID.ZM_SID_CAMPAIGN_TEAM_CONFIG] = OnEventPartyLootConfig;
        pOnEvent[(int)ZM_SPID.ZM_SID_DAILY_ADVENTURE_INFO] = OnEventDailyAdventureInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_DAILY_ADVENTURE] = OnEventDailyAdventure;
        pOnEvent[(int)ZM_SPID.ZM_SID_TSS_DATA] = OnEventTssData;
        pOnEvent[(int)ZM_SPID.ZM_SID_SHOW_GET_RMB_DAILY] = OnEventDailyLoginReward;
        pOnEvent[(int)ZM_SPID.ZM_SID_ZERO_INCOME] = OnEventZeroRevenueInfo;
        pOnEvent[(int)ZM_SPID.ZM_SID_EQUIP_MATERIAL] = OnEventEquipMaterial;
        pOnEvent[(int)ZM_SPID.ZM_SID_ARENA_SHOP_BUY] = OnEventArenaShopResult;
        pOnEvent[(int)ZM_SPID.ZM_SID_FRIENDSHIP_GIFT] = OnFriendShipGift;
        pOnEvent[(int)ZM_SPID.ZM_SID_DAILY_MEAL] = OnEventMealGiftFlag;
        pOnEvent[(int)ZM_SPID.ZM_SID_RMB_QUERY] = OnEventRmbQuery;
        pOnEvent[(int)ZM_SPID.ZM_SID_PLATFORM_VIP] = OnEventPlatformVipQuery;
        pOnEvent[(int)ZM_SPID.ZM_SID_MAIL_ADD] = OnEventAddMail;
        pOnEvent[(int)ZM_SPID.ZM_SID_MAIL_READ] = OnEventReadMail;
        pOnEvent[(int)ZM_SPID.ZM_SID_GUILD_SKILL_INFO] = OnEventGuildSpell;
        pOnEvent[(int)ZM_SPID.ZM_SID_RESET_LEVEL_COUNT] = OnEventResetNormalLevelTimes;
    }
    #endregion

    /// <summary>
    /// Looks up the handler for the packet's id and returns its result. It returns UNKNOWN when the
    /// table isn't built yet or the id has no handler. DispatchServerPacket ignores the returned
    /// code, so a failing handler does not stop the drain loop.
    /// </summary>
    private ZM_ERRORCODE OnEvent(cs_packet_event_base EventBase)
    {
        ZM_ERRORCODE err = ZM_ERRORCODE.UNKNOWN;
        if (pOnEvent == null)
        {
            return err;
        }

        // The packet id indexes the table directly, so an id at or above ZM_SID_END raises
        // IndexOutOfRangeException here.
        if (pOnEvent[EventBase.m_u32PacketID] != null)
        {
            err = pOnEvent[EventBase.m_u32PacketID](EventBase);
        }

        return err;
    }

    #region response
    /// <summary>
    /// Handles the server's answer to the session login. Code 0 registers the server id, user id
    /// and server name with the device layer and raises AuthSessionSucc. Code 3 shows a
    /// version-too-old dialog with an update choice and a quit choice. Other codes only leave the
    /// login-fail state set. The handler returns OK for every code.
    /// </summary>
    private ZM_ERRORCODE OnEventAuthSession(cs_packet_event_base EventBase)
    {
        cs_packet_event_auth_session authSession = (cs_packet_event_auth_session)EventBase;
        // This write goes through m_PlayerData.m_csStart, which InitPlayer and ClearPlayerData set
        // to this same instance. The failure state is written first for every result code, and no
        // branch below changes it.
        m_PlayerData.m_csStart.m_State = ZM_STATE.LOGIN_FAIL;
        switch (authSession.m_i32ErrorCode)
        {
            case 0:
                DeviceProxy.SetServerId(Game.CSStart.m_serverId.ToString(), Game.CSStart.m_uid.ToString(), Game.CSStart.m_serverName);

                EventWrapper.Dispatch(GameEvent.AuthSessionSucc);
                break;
            // Both dialog buttons lead away from the game session; see OnVersionErrorUpdateProgram
            // and OnVersionErrorQuit.
            case 3:
                DeviceProxy.ShowAlertDialog(
                    "版本过低",
                    "客户端版本过低，请升级后再登录游戏",
                    "前往升级",
                    "退出游戏",
                     OnVersionErrorUpdateProgram,
                     OnVersionErrorQuit
                    );
  
                break;
            default:
                break;
        }
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Update choice for the version dialog. On iOS it opens the app update page and then quits. On
    /// other devices it loads the "Start" scene instead, where the client can go through its
    /// startup path again.
    /// </summary>
    private void OnVersionErrorUpdateProgram()
    {
        if(DEVICE_TYPES.ios == config.device)
        {
            iOSMediator.OpenUpdateApp();

            Utils.GameQuit();
        }
        else
        {
            GlobalScene.StartLoad("Start");
        }
    }
 
    private void OnVersionErrorQuit()
    {
        Utils.GameQuit();
    }

    /// <summary>
    /// Forwards the role creation result code unchanged to RoleCreateResult listeners. Success and
    /// failure are both left to those listeners.
    /// </summary>
    private ZM_ERRORCODE OnEventCreateRole(cs_packet_event_base EventBase)
    {
        cs_packet_event_create_role createRole = (cs_packet_event_create_role)EventBase;
        //创建角色失败
        EventWrapper.Dispatch<int>(GameEvent.RoleCreateResult, createRole.m_i32ErrorCode);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Applies a role's base attributes. While syncing the own role (sync type 0), it fills the
    /// main player data, adjusts guild-dependent UI, refreshes the vigor cap and raises attribute
    /// events. During any other sync it fills only the other-role info panel created at SYNC_START.
    /// </summary>
    private ZM_ERRORCODE OnEventRoleBaseAttr(cs_packet_event_base EventBase)
    {
        cs_packet_event_role_base_attr roleBaseAttr = (cs_packet_event_role_base_attr)EventBase;

        // Routing depends on m_i32SyncType, which is set by SYNC_START. A base-attribute packet
        // received outside a sync block counts as own-role data, because SYNC_END resets the type.
        if (m_i32SyncType == 0)
        {
            //主角
            m_PlayerData.m_szRoleName = roleBaseAttr.m_szRoleName;
            m_PlayerData.m_u64RoleId = roleBaseAttr.m_u64RoleId;
            m_PlayerData.m_u16Career = roleBaseAttr.m_u16Career;
            m_PlayerData.m_u32HorseID = (uint)roleBaseAttr.m_u32HorseID;
            m_PlayerData.m_i32VipLevel = roleBaseAttr.m_i32VipLevel;
            m_PlayerData.m_uiRechargeRMB = roleBaseAttr.m_uiRechargeRMB;
            m_PlayerData.m_u32SessionID = roleBaseAttr.m_u32SessionID;
            m_PlayerData.m_i32ArenaRanking = roleBaseAttr.m_i32ArenaRanking;
            m_PlayerData.m_csUnionName = roleBaseAttr.m_szGuildName;
            // An empty guild name means the role has no guild. The chat leaves the guild channel,
            // the guild panel closes and the goddess data is cleared, so no guild view outlives
            // the membership.
            if (string.IsNullOrEmpty(m_PlayerData.m_csUnionName))
            {
                if (m_PlayerData.ChatManager.CurrentChannelType == ChatChannelType.Guild)
                {
                    m_PlayerData.ChatManager.CurrentChannelType = ChatChannelType.General;
                }
                GameUI.ClosePanel("guild");
                Game.PlayerData.ClearGoddess();
            }

            // The vigor cap from VIP privileges replaces the current cap only when positive. With
            // no privilege data, or a value of 0 or less, the previous cap stays.
            if (m_PlayerData.VipPrerogative != null)
            {
                int vigorMax = m_PlayerData.VipPrerogative.VigorUpperLimit();
                if (vigorMax > 0)
                {
                    m_PlayerData.m_i32VigorMaxNum = vigorMax;
                }
            }

            EventWrapper.Dispatch(GameEvent.ROLE_ATTR);    

            EventWrapper.Dispatch(GameEvent.OperateGuideTip);
            // Called after the events above so that listeners see the new values before the
            // money-change tip and any pending attribute sound are handled.
            PlayerAttrUpdate();
        }
        else
        {
            //其他角色
            m_PlayerData.m_OtherRoleInfoPanel.m_szRoleName = roleBaseAttr.m_szRoleName;
            m_PlayerData.m_OtherRoleInfoPanel.m_szGuildName = roleBaseAttr.m_szGuildName;
            m_PlayerData.m_OtherRoleInfoPanel.m_i16GuildMemRank = roleBaseAttr.m_i16GuildMemRank;
            m_PlayerData.m_OtherRoleInfoPanel.m_u16Career = roleBaseAttr.m_u16Career;
            m_PlayerData.m_OtherRoleInfoPanel.m_u32HorseID = (uint)roleBaseAttr.m_u32HorseID;
            m_PlayerData.m_OtherRoleInfoPanel.m_i32ArenaRanking = roleBaseAttr.m_i32ArenaRanking;
            m_PlayerData.m_OtherRoleInfoPanel.m_i32VipLevel = roleBaseAttr.m_i32VipLevel;
            m_PlayerData.m_OtherRoleInfoPanel.m_iQQVipType = roleBaseAttr.m_iQQVipType;
        }
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Hands the character packet and current sync type to player data. The CharacterDataUpdate
    /// event is raised only for the own role, so other-role syncs don't refresh the own character
    /// views.
    /// </summary>
    private ZM_ERRORCODE OnEventChar(cs_packet_event_base EventBase)
    {
        cs_packet_char Char = (cs_packet_char)EventBase;

        m_PlayerData.UpdateChar(Char, m_i32SyncType);

        if (m_i32SyncType == 0)
        {
            EventWrapper.Dispatch(GameEvent.CharacterDataUpdate);
        }

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Brackets a block of data packets. SYNC_START records the sync id, marks player data as
    /// syncing and resets the target: a fresh other-role panel for OTHER_ROLE, or a full player
    /// data Init for MY_ROLE. SYNC_END clears the flag and returns the type to MY_ROLE, raising
    /// OTHER_ROLE_INFO when an other-role block finishes.
    /// </summary>
    private ZM_ERRORCODE OnEventSync(cs_packet_event_base EventBase)
    {
        //手机与服务器数据交换事件响应
        cs_packet_event_sync Sync = (cs_packet_event_sync)EventBase;
        ZM_ERRORCODE err = ZM_ERRORCODE.OK;

        // The sync id is read on both packet types; only the packet id tells start from end.
        if (Sync.m_u32PacketID == (uint)ZM_SPID.ZM_SID_SYNC_START)
        {
            //开始同步数据
            m_i32SyncType = (int)Sync.m_u32SyncId;
            m_PlayerData.m_blIsSync = true;
            // MY_ROLE starts by re-initializing player data, so the packets that follow rebuild
            // the own role from scratch. Sync ids other than OTHER_ROLE and MY_ROLE start a block
            // without resetting anything.
            if (m_i32SyncType == (int)ZM_SYNC_TYPE.OTHER_ROLE)
            {
                m_PlayerData.m_OtherRoleInfoPanel = new cs_other_role_info_panel();
            }
            else if (m_i32SyncType == (int)ZM_SYNC_TYPE.MY_ROLE)
            {
                m_PlayerData.Init();
            }
        }
        else
        {
            //完成同步数据
            switch (Sync.m_u32SyncId)
            {
                // Finishing an own-role sync raises no event here; the individual packets in the
                // block already dispatched theirs.
                case (uint)ZM_SYNC_TYPE.MY_ROLE:
                    break;
                case (uint)ZM_SYNC_TYPE.OTHER_ROLE:
                    EventWrapper.Dispatch(GameEvent.OTHER_ROLE_INFO);
                    break;
                // An unknown sync id at the end still clears the syncing flag and resets the type
                // below, but the handler reports UNKNOWN.
                default:
                    err = ZM_ERRORCODE.UNKNOWN;
                    break;
            }

            // Runs for every SYNC_END, including unknown ids, so a missing or mismatched end
            // cannot leave the client stuck in sync mode once any end packet arrives.
            m_PlayerData.m_blIsSync = false;
            m_i32SyncType = (int)ZM_SYNC_TYPE.MY_ROLE;
        }

        return err;
    }

    /// <summary>
    /// Updates the item bag and refreshes the item views and operation guide tips.
    /// </summary>
    private ZM_ERRORCODE OnEventItem(cs_packet_event_base EventBase)
    {
        cs_packet_item itemBaseAttr = (cs_packet_item)EventBase;
        ZM_ERRORCODE err = ZM_ERRORCODE.OK;

        // Capacity and used-slot counts are applied before the item list, so the update already
        // sees the new bag size.
        m_PlayerData.SetItemPackageParam(itemBaseAttr.m_i32MaxGridNum, itemBaseAttr.m_i32GridNum);
        m_PlayerData.UpdateItem(itemBaseAttr);

        EventWrapper.Dispatch(GameEvent.UpdateItem);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);

        return err;
    }

    private ZM_ERRORCODE OnEventFabao(cs_packet_event_base EventBase)
    {
        cs_packet_fabao fabaoBaseAttr = (cs_packet_fabao)EventBase;
        ZM_ERRORCODE err = ZM_ERRORCODE.OK;

        m_PlayerData.SetFabaoPackageParam(fabaoBaseAttr.m_i32MaxGridNum, fabaoBaseAttr.m_i32GridNum);
        m_PlayerData.UpdateFabao(fabaoBaseAttr);

        EventWrapper.Dispatch(GameEvent.SoulItemUpdate);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);

        return err;
    }

    private ZM_ERRORCODE OnEventChatInfo(cs_packet_event_base EventBase)
    {
        cs_packet_friend chat = (cs_packet_friend)EventBase;
        ZM_ERRORCODE err = ZM_ERRORCODE.OK;

        m_PlayerData.UpdateFriend(chat);

        EventWrapper.Dispatch(GameEvent.FRIEND_UPDATE);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);

        return err;
    }

    /// <summary>
    /// Applies the equipped items for the role selected by the sync type. Combat power is always
    /// re-evaluated; the equipment view and guide tips refresh only for the own role.
    /// </summary>
    private ZM_ERRORCODE OnEventCharEquip(cs_packet_event_base EventBase)
    {
        cs_packet_char_equip charEquip = (cs_packet_char_equip)EventBase;
        ZM_ERRORCODE err = ZM_ERRORCODE.OK;

        m_PlayerData.UpdateCharEquip(charEquip, m_i32SyncType);

        EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);

        if (m_i32SyncType == 0)
        {
            EventWrapper.Dispatch(GameEvent.EquipItemUpdate);
            EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        }

        return err;
    }

    private ZM_ERRORCODE OnEventCharFabao(cs_packet_event_base EventBase)
    {
        cs_packet_char_fabao charFabao = (cs_packet_char_fabao)EventBase;
        ZM_ERRORCODE err = ZM_ERRORCODE.OK;

        m_PlayerData.UpdateCharFabao(charFabao, m_i32SyncType);

        EventWrapper.Dispatch(GameEvent.StarPosItemUpdate);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);

        return err;
    }

    private ZM_ERRORCODE OnEventCharEquipSet(cs_packet_event_base EventBase)
    {
        cs_packet_char_equip_set equipSet = (cs_packet_char_equip_set)EventBase;
        ZM_ERRORCODE err = ZM_ERRORCODE.OK;

        m_PlayerData.UpdateCharEquipSet(equipSet, m_i32SyncType);
        EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);

        return err;
    }

    private ZM_ERRORCODE OnEventCharSkill(cs_packet_event_base EventBase)
    {
        cs_packet_char_skill charSkill = (cs_packet_char_skill)EventBase;
        ZM_ERRORCODE err = ZM_ERRORCODE.OK;

        m_PlayerData.UpdateCharSkill(charSkill, m_i32SyncType);
        EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);

        return err;
    }

    /// <summary>
    /// Applies battle attributes for one item group, chosen by m_i32PackageID. Each known group
    /// updates its own store in player data and raises the matching refresh events. Equipment and
    /// fabao groups also raise a combat power change.
    /// </summary>
    private ZM_ERRORCODE OnEventBaseBattleAttr(cs_packet_event_base EventBase)
    {
        cs_packet_battle_attr battleAttr = (cs_packet_battle_attr)EventBase;
        ZM_ERRORCODE err = ZM_ERRORCODE.OK;

        // Group ids in use here are 0, 1, 100 and 101, as labelled in the cases. A new group needs
        // its own case, or its packets fall through to UNKNOWN.
        switch (battleAttr.m_i32PackageID)
        {
            //物品
            case 0:
                m_PlayerData.UpdateItemBattleAttr(battleAttr);
                EventWrapper.Dispatch(GameEvent.UpdateItem);
                break;
            //武器基础属性
            case 100:
                m_PlayerData.UpdateCharEquipBattleAttr(battleAttr, m_i32SyncType);
                EventWrapper.Dispatch(GameEvent.EquipItemUpdate);
                EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);
                break;
            //法宝基础属性
            case 101:
                m_PlayerData.UpdateCharFabaoBattleAttr(battleAttr, m_i32SyncType);
                EventWrapper.Dispatch(GameEvent.StarPosItemUpdate);
                EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);
                break;
            //魂魄
            case 1:
                m_PlayerData.UpdateSoulItemBattleAttr(battleAttr);
                EventWrapper.Dispatch(GameEvent.SoulItemUpdate);
                break;
            // Unknown group ids change nothing and raise no event; the UNKNOWN result reaches
            // OnEvent, whose caller discards it.
            default:
                err = ZM_ERRORCODE.UNKNOWN;
                break;
        }

        if (err != ZM_ERRORCODE.OK)
        {
            return err;
        }

        return err;
    }

    /// <summary>
    /// Accepts only group 3, the role's base battle attributes. It applies them for the role chosen
    /// by the sync type and raises a combat power change. Any other group id is rejected with
    /// UNKNOWN.
    /// </summary>
    private ZM_ERRORCODE OnEventCharBaseBattleAttr(cs_packet_event_base EventBase)
    {
        cs_packet_battle_attr data = (cs_packet_battle_attr)EventBase;
        ZM_ERRORCODE err = ZM_ERRORCODE.OK;

        switch (data.m_i32PackageID)
        {
            case 3: //角色基础属性
                m_PlayerData.UpdateCharBaseBattleAttr(data, m_i32SyncType);
                EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);
                break;
            default:
                err = ZM_ERRORCODE.UNKNOWN;
                break;
        }

        if (err != ZM_ERRORCODE.OK)
        {
            return err;
        }

        return err;
    }

    /// <summary>
    /// Stores the generic operation answer and always raises OPERATE_ANSWER. On success, two
    /// commands also get follow-up work: equipment transfer is reported to analytics, and material
    /// composition shows the new item before analytics is notified.
    /// </summary>
    private ZM_ERRORCODE OnEventOperateAnswer(cs_packet_event_base EventBase)
    {
        cs_packet_event_operate_answer Answer = (cs_packet_event_operate_answer)EventBase;
        m_PlayerData.UpdateOperateAnswer(Answer);

        EventWrapper.Dispatch(GameEvent.OPERATE_ANSWER);

        // Player data and listeners are updated even on failure, so UI waiting on the answer can
        // react to the error code. Only the follow-up work depends on success.
        if (Answer.m_i32ErrorCode == 0)
        {
            switch (Answer.m_u32CID)
            {
                case (uint)ZM_OPERATE_COMMAND.EQUIP_TRANS:
                    DataEyeSDK.EquipEvolution();
                    break;
                case (uint)ZM_OPERATE_COMMAND.EQUIP_MATERIAL_COMPOSE:
                    // Composition answers may carry either a bare material index or a full hash
                    // id. Any value below the table's material hash base is treated as an index
                    // and offset by that base. For example, with a base of 1000, index 3 becomes
                    // item 1003, while 1005 is shown unchanged.
                    uint materialHashID = dbc.m_Table.GetEquipMaterialHashID();
                    if (Answer.m_i32DstObjIndex < materialHashID)
                    {
                        UI.PromptUI.ShowNewItem((uint)Answer.m_i32DstObjIndex + materialHashID, -1, 1);
                    }
                    else
                    {
                        UI.PromptUI.ShowNewItem((uint)Answer.m_i32DstObjIndex, -1, 1);
                    }
                    DataEyeSDK.MaterialCompose();
                    break;
                default:
                    break;
            }
        }
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores the generic result, shows the prompt for its error code through ResultAnswer, then
    /// raises ResultAnswer for listeners. The prompt is chosen from the stored copy, so
    /// UpdateResultAnswer must run first.
    /// </summary>
    private ZM_ERRORCODE OnEventResultAnswer(cs_packet_event_base EventBase)
    {
        cs_packet_event_result_answer resultAnswer = (cs_packet_event_result_answer)EventBase;
        m_PlayerData.UpdateResultAnswer(resultAnswer);

        ResultAnswer();
        EventWrapper.Dispatch(GameEvent.ResultAnswer);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventConfig(cs_packet_event_base EventBase)
    {
        cs_packet_event_config Config = (cs_packet_event_config)EventBase;
        m_PlayerData.UpdateConfig(Config);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Applies changed role attributes, raises the attribute and guide events, then lets
    /// PlayerAttrUpdate handle the money-change tip and any pending sound.
    /// </summary>
    private ZM_ERRORCODE OnEventRoleAttr(cs_packet_event_base EventBase)
    {
        cs_packet_event_role_attr attr = (cs_packet_event_role_attr)EventBase;

        m_PlayerData.UpdateRoleBaseAttr(attr);

        EventWrapper.Dispatch(GameEvent.ROLE_ATTR);        

        EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        PlayerAttrUpdate();

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Recovery tick for a regenerating resource. Type 0 is vigor; every other type is treated as
    /// arena fight points. Each path stores the new value and remaining time, then raises its own
    /// refresh event.
    /// </summary>
    private ZM_ERRORCODE OnEventRecover(cs_packet_event_base EventBase)
    {
        cs_packet_event_recover attr = (cs_packet_event_recover)EventBase;

        GameEvent eventId;
        if (attr.m_u32Type == 0)
        {
            m_PlayerData.m_i32Vigor = attr.m_i32Value;
            eventId = GameEvent.REFRESH_VIGOR;

            if (m_PlayerData.m_csServerConfig != null)
            {
                // The relative remaining time is turned into an absolute moment on the server
                // clock. For example, server time 5000 plus 300 remaining gives 5300. This happens
                // only when server config exists, since GetServerUtc is used; otherwise the
                // previous end time stays.
                m_PlayerData.m_uiVigorRemainTime = m_PlayerData.GetServerUtc() + (uint)attr.m_i32RemainTime;
            }
        }
        else
        {
            m_PlayerData.m_i32FightArenaPoint = attr.m_i32Value;
            m_PlayerData.m_i32FightArenaPointRemainTime = attr.m_i32RemainTime;
            // Copies the point count into the cached arena info, when that info exists, so the
            // arena view and the player field stay in step.
            if (m_PlayerData.ArenaInfoWithReward.ArenaInfo != null)
            {
                m_PlayerData.ArenaInfoWithReward.ArenaInfo.m_i32FightArenaPoint = m_PlayerData.m_i32FightArenaPoint;
            }
            eventId = GameEvent.REFRESH_ARENA_FIGHT_POINT;
        }

        EventWrapper.Dispatch(eventId);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Updates equipment fragment counts and raises the fragment and guide events.
    /// </summary>
    private ZM_ERRORCODE OnEventEquipFragment(cs_packet_event_base EventBase)
    {
        cs_packet_equip_fragment frag = (cs_packet_equip_fragment)EventBase;

        m_PlayerData.UpdateEquipFragment(frag);
        EventWrapper.Dispatch(GameEvent.EquipFragNumUpdate);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Reports a successful equipment level-up to analytics, then stores the answer and refreshes
    /// levelup listeners and combat power for every result code.
    /// </summary>
    private ZM_ERRORCODE OnEventEquipLevelupAnswer(cs_packet_event_base EventBase)
    {
        cs_packet_equip_levelup_answer LevelupAnswer = (cs_packet_equip_levelup_answer)EventBase;
        if (LevelupAnswer.m_i32ErrorCode == 0)
        {
            DataEyeSDK.EquipLevelup();
        }

        m_PlayerData.UpdateEquipLevelupAnswer(LevelupAnswer);
        EventWrapper.Dispatch(GameEvent.EQUIP_LEVELUP_ANSWER);
        EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores the decomposition data in player data without raising any event.
    /// </summary>
    private ZM_ERRORCODE OnEventEquipDecompose(cs_packet_event_base EventBase)
    {
        cs_packet_equip_decompose Decompose = (cs_packet_equip_decompose)EventBase;

        m_PlayerData.UpdateEquipDecompose(Decompose);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Handles the answer to a decomposition command. Analytics is called twice from different
    /// sources. The first call checks the raw packet before it is stored. After storing, the stored
    /// copy's command is checked for OnlyDecompose, and the fragment gain and consumption are
    /// reported.
    /// </summary>
    private ZM_ERRORCODE OnEventEquipDecomposeAnswer(cs_packet_event_base EventBase)
    {
        cs_packet_event_result_answer DecomposeAnswer = (cs_packet_event_result_answer)EventBase;
        // This check reads m_u32CommandID on the packet, while the check below reads m_u32ComandID
        // on the stored copy. They are separate fields and can trigger independently.
        if (DecomposeAnswer.m_i32ErrorCode == 0 &&
            DecomposeAnswer.m_u32CommandID == 0)
        {
            DataEyeSDK.EquipDecompose();
        }
        m_PlayerData.UpdateEquipDecomposeAnswer(DecomposeAnswer);

        if (m_PlayerData.m_EquipDecomposeAnswer.m_u32ComandID == (uint)ZM_EQUIP_DECOMPOSE_COMAND.OnlyDecompose &&
            m_PlayerData.m_EquipDecomposeAnswer.m_i32ErrorCode == 0)
        {
            DataEyeSDK.itemGet("万能碎片", "装备碎片", m_PlayerData.m_EquipDecomposeAnswer.m_i32FragmentNum, "分解装备");
            DataEyeSDK.EquipDepartConsume();
        }

        EventWrapper.Dispatch(GameEvent.EQUIP_DECOMPOSE_ANSWER);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Shared by normal and elite campaign packets. It only stores the data; no event is raised.
    /// </summary>
    private ZM_ERRORCODE OnEventCampaignNormal(cs_packet_event_base EventBase)
    {
        cs_packet_campaign_normal Campaign_Normal = (cs_packet_campaign_normal)EventBase;

        m_PlayerData.UpdateCampaignNormal(Campaign_Normal);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Applies the server's answer to a campaign fight request and, via GameFightAnswer, starts
    /// loading the battle level. While a battle is already running, the packet is dropped so the
    /// active battle's state is not replaced.
    /// </summary>
    private ZM_ERRORCODE OnEventCampaignFightAnswer(cs_packet_event_base EventBase)
    {
        if (IsInBattle)
        {
            return ZM_ERRORCODE.OK;
        }

        cs_packet_event_campaign_fight_answer CampaignFightAnswer = (cs_packet_event_campaign_fight_answer)EventBase;

        m_PlayerData.UpdateCampaignFightAnswer(CampaignFightAnswer);

        GameFightAnswer();

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventGetRewardAnswer(cs_packet_event_base EventBase)
    {
        cs_packet_event_get_reward_answer GetRewardAnswer = EventBase as cs_packet_event_get_reward_answer;

        m_PlayerData.UpdateGetRewardAnswer(GetRewardAnswer);
        DataEyeSDK.coinGet();
        GetRewardResult();

        EventWrapper.Dispatch(GameEvent.GetRewardAnswer);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores an equipment answer and raises the event for its sub-type. Types 0, QUALITY_EVOLUTION
    /// and LEVELUP_REPLACE all raise EvolutionAnswer; 1 raises the upgrade-cost event. Types 2 and
    /// 3 raise EQUIP_INFO_ANSWER with true for wear and false for remove.
    /// </summary>
    private ZM_ERRORCODE OnEventGetEvolutionAnswer(cs_packet_event_base EventBase)
    {
        cs_packet_get_evolution_answer GetEvolutionAnswer = EventBase as cs_packet_get_evolution_answer;

        m_PlayerData.UpdateGetEvolutionAnswer(GetEvolutionAnswer);
        if (GetEvolutionAnswer.m_i32Type == 0)
        {
            // 神装进化
            EventWrapper.Dispatch(GameEvent.EvolutionAnswer);
        }
        else if (GetEvolutionAnswer.m_i32Type == 1)
        {
            // 获取装备提升消耗
            EventWrapper.Dispatch(GameEvent.GET_EQUIP_LEVEL_ANSWER);
        }
        else if (GetEvolutionAnswer.m_i32Type == 2)
        {
            // 穿装备
            EventWrapper.Dispatch<bool>(GameEvent.EQUIP_INFO_ANSWER, true);
        }
        else if (GetEvolutionAnswer.m_i32Type == 3)
        {
            // 卸载装备
            EventWrapper.Dispatch<bool>(GameEvent.EQUIP_INFO_ANSWER, false);
        }
        else if (GetEvolutionAnswer.m_i32Type == (int)ZM_GET_EQUIP_ANSWER_TYPE.QUALITY_EVOLUTION)
        {
            // 装备进阶
            EventWrapper.Dispatch(GameEvent.EvolutionAnswer);
        }
        else if (GetEvolutionAnswer.m_i32Type == (int)ZM_GET_EQUIP_ANSWER_TYPE.LEVELUP_REPLACE)
        {
            // 等级转移
            EventWrapper.Dispatch(GameEvent.EvolutionAnswer);
        }

        // Raised for every sub-type, including unlisted ones, because any of these answers can
        // change equipped stats.
        EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventSearchUpdate(cs_packet_event_base EventBase)
    {
        cs_packet_search_update Search = EventBase as cs_packet_search_update;

        m_PlayerData.UpdateSearchData(Search);
        EventWrapper.Dispatch(GameEvent.SEARCH_ANSWER);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Applies search drops and records the configured search cost as vigor spent. m_csServerConfig
    /// must already be set, since its cost is read here without a null check.
    /// </summary>
    private ZM_ERRORCODE OnEventSearchDrop(cs_packet_event_base EventBase)
    {
        cs_packet_search_drop SearchDrop = (cs_packet_search_drop)EventBase;

        m_PlayerData.UpdateSearchDrop(SearchDrop);
        DataEyeSDK.itemConsume("体力", "体力", m_PlayerData.m_csServerConfig.m_i32SearchCost, "探索神印");
        EventWrapper.Dispatch(GameEvent.SEARCH_DROP);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores fight data for the next battle unless one is already running. GameFightAnswer later
    /// reads m_csFightData.m_u32Type, so this packet has to arrive before the fight answer for the
    /// type to match.
    /// </summary>
    private ZM_ERRORCODE OnEventFightData(cs_packet_event_base EventBase)
    {
        if (IsInBattle)
        {
            return ZM_ERRORCODE.OK;
        }

        m_PlayerData.UpdateFightData((cs_packet_fight_data)EventBase);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventEquipSkillLevelupTable(cs_packet_event_base EventBase)
    {
        cs_packet_equip_skill_levelup_table EquipSkillLevelup = (cs_packet_equip_skill_levelup_table)EventBase;

        m_PlayerData.UpdateEquipSkillLevelupTable(EquipSkillLevelup);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventEquipFragmentAttr(cs_packet_event_base EventBase)
    {
        cs_packet_equip_fragment_attr FragAttr = (cs_packet_equip_fragment_attr)EventBase;

        m_PlayerData.UpdateEquipFragmentAttr(FragAttr);
        EventWrapper.Dispatch(GameEvent.EquipFragUpdate);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventHorseUpgradMaterial(cs_packet_event_base EventBase)
    {
        cs_packet_horse_upgrad_material Material = (cs_packet_horse_upgrad_material)EventBase;

        m_PlayerData.UpdateHorseUpgradMaterial(Material);
        EventWrapper.Dispatch(GameEvent.MOUNT_ADVANCE_MATERIAL);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Updates mount data and refreshes the mount, guide and combat power views. Analytics records
    /// a mount level only when this is a live own-role change: not inside a sync block, sync type
    /// MY_ROLE and battle attributes flagged as updated.
    /// </summary>
    private ZM_ERRORCODE OnEventHorse(cs_packet_event_base EventBase)
    {
        cs_packet_horse Horse = (cs_packet_horse)EventBase;
        if (!m_PlayerData.m_blIsSync && m_i32SyncType == (int)ZM_SYNC_TYPE.MY_ROLE
            && Horse.m_blBattleAttrUpdated != 0)
        {
            // The level sent to analytics is the low byte of the mount id; for example an id of
            // 0x0305 reports 5.
            DataEyeSDK.HorseLevel((int)(Horse.m_u32ID & 0xFF));
        }

        m_PlayerData.UpdateHorse(Horse);
        EventWrapper.Dispatch(GameEvent.MOUNT_INFO);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventHorseOperateAnswer(cs_packet_event_base EventBase)
    {
        cs_packet_horse_operate_answer Answer = (cs_packet_horse_operate_answer)EventBase;
        if (Answer.m_i32ErrorCode == 0 &&
            Answer.m_u32UpgradResult == 0)
        {
            DataEyeSDK.HorseUpgrad();
        }
        m_PlayerData.UpdateHorseOperateAnswer(Answer);

        EventWrapper.Dispatch(GameEvent.SERVER_HORSE_OPERATE_ANSWER);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores level-up info and always raises SERVER_ROLE_LEVELUP. Outside a sync it also marks a
    /// level-up as pending for the UI and reports the new main character level. Data replayed
    /// during login therefore doesn't look like a fresh level-up.
    /// </summary>
    private ZM_ERRORCODE OnEventCharLevelupInfo(cs_packet_event_base EventBase)
    {
        cs_packet_char_levelup_info CharLevelup = (cs_packet_char_levelup_info)EventBase;

        m_PlayerData.UpdateCharLevelupInfo(CharLevelup);

        // The new level is read from m_MainChar after UpdateCharLevelupInfo, so it reflects this
        // packet.
        if (!m_PlayerData.m_blIsSync)
        {
            Game.PlayerData.State.IsLevelUpWaiting = true;
            DataEyeSDK.accountSetLevel(Game.PlayerData.m_MainChar.m_i32Level);
        }

        EventWrapper.Dispatch(GameEvent.SERVER_ROLE_LEVELUP);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventPurchaseInfo(cs_packet_event_base EventBase)
    {
        cs_packet_purchase_info PurchaseInfo = (cs_packet_purchase_info)EventBase;

        m_PlayerData.UpdatePurchaseInfo(PurchaseInfo);

        EventWrapper.Dispatch(GameEvent.EMALL_PURCHASE);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventFightFriendInfo(cs_packet_event_base EventBase)
    {
        cs_packet_fight_friend_list FriendPanel = (cs_packet_fight_friend_list)EventBase;

        m_PlayerData.UpdateFightFriendPanel(FriendPanel);
        EventWrapper.Dispatch(GameEvent.FightComradeUpdate);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventFightMessage(cs_packet_event_base EventBase)
    {
        cs_packet_message Message = (cs_packet_message)EventBase;

        m_PlayerData.UpdateMessage(Message);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventGodLevelInfo(cs_packet_event_base EventBase)
    {
        cs_packet_god_level_info GodLevel = (cs_packet_god_level_info)EventBase;

        m_PlayerData.UpdateGodLevel(GodLevel);
        EventWrapper.Dispatch(GameEvent.GOD_LEVEL_UPDATE);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventFightGodResult(cs_packet_event_base EventBase)
    {
        cs_packet_fight_got_result Result = (cs_packet_fight_got_result)EventBase;

        m_PlayerData.UpdateFightGodResult(Result);
        EventWrapper.Dispatch(GameEvent.FIGHT_GOD_LEVEL_INFO);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores a shop purchase answer, reports the currency spent, raises PurchaseAnswer and then
    /// shows the result prompt. PurchaseAnswer() reads the stored answer, so the update must come
    /// first.
    /// </summary>
    private ZM_ERRORCODE OnEventPurchaseAnswer(cs_packet_event_base EventBase)
    {
        cs_packet_purchase_answer purchaseAnswer = (cs_packet_purchase_answer)EventBase;

        m_PlayerData.UpdatePurchaseAnswer(purchaseAnswer);
        DataEyeSDK.coinLost(purchaseAnswer);
        EventWrapper.Dispatch(GameEvent.PurchaseAnswer);

        PurchaseAnswer();

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventLotteryInfo(cs_packet_event_base EventBase)
    {
        cs_packet_lottery_info LotteryInfo = (cs_packet_lottery_info)EventBase;

        DataEyeSDK.Lottery(LotteryInfo);
        m_PlayerData.UpdateLotteryInfo(LotteryInfo);
        EventWrapper.Dispatch(GameEvent.LOTTERY_INFO);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventRewardSystemInfo(cs_packet_event_base EventBase)
    {
        cs_reward_system_info RewardSystem = (cs_reward_system_info)EventBase;

        m_PlayerData.UpdateRewardSystemInfo(RewardSystem);
        EventWrapper.Dispatch(GameEvent.REWARD_SYSTEM_INFO);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores the end-of-fight result and raises END_FIGHT.
    /// </summary>
    private ZM_ERRORCODE OnEventEndFight(cs_packet_event_base EventBase)
    {
        cs_end_fight EndFight = (cs_end_fight)EventBase;

        m_PlayerData.UpdateEndFight(EndFight);
        EventWrapper.Dispatch(GameEvent.END_FIGHT);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventArenaInfo(cs_packet_event_base EventBase)
    {
        cs_arena Arena = (cs_arena)EventBase;

        m_PlayerData.UpdateArenaInfo(Arena);
        EventWrapper.Dispatch(GameEvent.ArenaInfoUpdate);

        EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Keeps the latest debug data packet on player data, replacing any earlier one; no event is
    /// raised.
    /// </summary>
    private ZM_ERRORCODE OnEventData(cs_packet_event_base EventBase)
    {
        //调试用数据
        cs_data data = (cs_data)EventBase;

        m_PlayerData.m_Data = data;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Passes the server's disconnect packet to ConnectKicked listeners, which decide how to leave
    /// the session; the connection is not closed here.
    /// </summary>
    private ZM_ERRORCODE OnEventDisconnect(cs_packet_event_base EventBase)
    {
        cs_disconnet Disconnet = (cs_disconnet)EventBase;

        EventWrapper.Dispatch<cs_disconnet>(GameEvent.ConnectKicked, Disconnet);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Entering the world completes login. The handler loads world state into player data and
    /// resets the analytics account to this role. When TSS is running on the msdk channel, it
    /// registers the user with TSS and moves m_TssState to 2. QQ logins also request platform VIP
    /// data. Finally it raises ENTER_MAIN_UI.
    /// </summary>
    private ZM_ERRORCODE OnEventEnterWorld(cs_packet_event_base EventBase)
    {
        cs_enterworld EnterWorld = (cs_enterworld)EventBase;

        m_PlayerData.EnterWorldScenes(EnterWorld);

        #region 数据统计
        // Logging out first closes any analytics session left from an earlier role before the new
        // role's account, server, level and currency are set.
        DataEyeSDK.accountLogout();
        DataEyeSDK.accountLogin(m_PlayerData.m_u64RoleId.ToString());
        DataEyeSDK.accountSetGameServer(Game.CSStart.m_serverId.ToString());
        DataEyeSDK.accountSetAccountType(DCAccountType.DC_QQ);
        DataEyeSDK.accountSetLevel(m_PlayerData.m_MainChar.m_i32Level);
        DataEyeSDK.coinSetNum(m_PlayerData.m_i32RMB, "rmb");
        #endregion

        // TSS user info is set only after Start initialized the SDK (state above 0) and only for
        // QQ and WX logins on the msdk channel. Other channels and login types leave the state at
        // 1, so CollectTssData never sends reports for them.
        if (m_TssState > 0)
        {
            if (config.channel == CHANNEL_TYPES.msdk)
            {
                switch (Game.CSStart.MsdkLoginType)
                {
                    case MSDK_LOGIN_TYPE.QQ:
                        TssSdk.TssSdkSetUserInfoEx(TssSdk.EENTRYID.ENTRY_ID_QZONE,
                            Game.CSStart.m_msdkUserInfo.loginInfo.open_id,
                            "YOUR_QQ_APP_ID",
                            (uint)Game.CSStart.m_serverId,
                            m_PlayerData.m_u64RoleId.ToString());
                        m_PlayerData.m_TssAntiDataInfo = new TssSdk.AntiDataInfo();
                        // Allocating the anti-data holder and setting state 2 together enables
                        // CollectTssData. That method writes into this holder and would fail if
                        // the state were raised without it.
                        m_TssState = 2;
                        break;
                    case MSDK_LOGIN_TYPE.WX:
                        TssSdk.TssSdkSetUserInfoEx(TssSdk.EENTRYID.ENTRY_ID_MM,
                            Game.CSStart.m_msdkUserInfo.loginInfo.open_id,
                            "YOUR_WX_APP_ID",
                            (uint)Game.CSStart.m_serverId,
                            m_PlayerData.m_u64RoleId.ToString());
                        m_PlayerData.m_TssAntiDataInfo = new TssSdk.AntiDataInfo();
                        m_TssState = 2;
                        break;
                    default:
                        break;
                }
            }
        }

        // The query json is stored on player data before the packet is sent, because the outgoing
        // platform VIP query is built from it. The answer arrives in OnEventPlatformVipQuery.
        if (config.channel == CHANNEL_TYPES.msdk && Game.CSStart.MsdkLoginType == MSDK_LOGIN_TYPE.QQ)
        {
            Game.PlayerData.m_platformQueryJson = MSDKProxy.GetQQVipQueryJson(Game.CSStart.m_msdkUserInfo.loginInfo);
            Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PLATFORM_VIP_QUERY);
        }
        
        EventWrapper.Dispatch(GameEvent.ENTER_MAIN_UI);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Adds another role to the current world scene in player data; the scene code is expected to
    /// react there.
    /// </summary>
    private ZM_ERRORCODE OnEventOtherRoleEnterWorldScenes(cs_packet_event_base EventBase)
    {
        cs_enter_world_Scenes EnterWorldScenes = (cs_enter_world_Scenes)EventBase;

        m_PlayerData.OtherRoleEnterWorldScenes(EnterWorldScenes);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Leave uses the same packet type as enter, cast to cs_enter_world_Scenes, but routes to the
    /// leave method.
    /// </summary>
    private ZM_ERRORCODE OnEventOtherRoleLeaveWorldScenes(cs_packet_event_base EventBase)
    {

        cs_enter_world_Scenes EnterWorldScenes = (cs_enter_world_Scenes)EventBase;

        m_PlayerData.OtherRoleLeaveWorldScenes(EnterWorldScenes);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventOtherRoleMove(cs_packet_event_base EventBase)
    {
        cs_role_move Move = (cs_role_move)EventBase;

        m_PlayerData.OtherRoleMove(Move);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventOtherRoleList(cs_packet_event_base EventBase)
    {
        cs_role_list Others = (cs_role_list)EventBase;

        m_PlayerData.OtherRoleList(Others);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventNpcList(cs_packet_event_base EventBase)
    {
        cs_npc_list NpcList = (cs_npc_list)EventBase;
        m_PlayerData.UpdateNpcList(NpcList);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores a task list and raises TaskUpdate carrying the task type, so listeners can refresh
    /// only the matching task category.
    /// </summary>
    private ZM_ERRORCODE OnEventTaskInfo(cs_packet_event_base EventBase)
    {
        cs_task_list Task = (cs_task_list)EventBase;

        m_PlayerData.UpdateTaskList(Task);
        EventWrapper.Dispatch(GameEvent.TaskUpdate, (ZM_TASK_TYPE)Task.m_u32TaskType);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventOtherRoleUpdate(cs_packet_event_base EventBase)
    {
        cs_other_role_info OtherRole = EventBase as cs_other_role_info;

        m_PlayerData.UpdateOtherRole(OtherRole);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventOsaInfo(cs_packet_event_base EventBase)
    {
        cs_osa_info_list OsaInfo = (cs_osa_info_list)EventBase;

        m_PlayerData.UpdateOsaInfo(OsaInfo);
        EventWrapper.Dispatch(GameEvent.OsaInfoUpdate);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Ranking data isn't stored here; the packet itself is passed to RANKING_UPDATE listeners.
    /// </summary>
    private ZM_ERRORCODE OnEventRankingInfo(cs_packet_event_base EventBase)
    {
        cs_ranking_info_list rankingInfoList = (cs_ranking_info_list)EventBase;
        EventWrapper.Dispatch<cs_ranking_info_list>(GameEvent.RANKING_UPDATE, rankingInfoList);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventSystemScreenNotify(cs_packet_event_base EventBase)
    {
        cs_system_screen_notify data = (cs_system_screen_notify)EventBase;
        m_PlayerData.SystemScreenNotify(data);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores the player state and also passes the packet with CHECK_PLAYER_STATE, so listeners can
    /// use either.
    /// </summary>
    private ZM_ERRORCODE OnEventPlayerState(cs_packet_event_base EventBase)
    {
        cs_packet_player_state data = (cs_packet_player_state)EventBase;
        m_PlayerData.PlayerStateNotify(data);
        EventWrapper.Dispatch(GameEvent.CHECK_PLAYER_STATE, data);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventDailyGiftEquip(cs_packet_event_base EventBase)
    {

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Maps the fashion upgrade result carried in m_u32FashionID to a boolean for FASHION_UPGRADE
    /// listeners: UPGRADE_FAIL sends true, while UPGRADE_SUCCESS and any other value send false.
    /// </summary>
    private ZM_ERRORCODE OnEventFashionUpgrade(cs_packet_event_base EventBase)
    {
        cs_packet_package_fashion data = (cs_packet_package_fashion)EventBase;
        if (data.m_u32FashionID == (uint)ZM_PACKAGE_FASHION_COMMAND.UPGRADE_SUCCESS)
        {
            EventWrapper.Dispatch(GameEvent.FASHION_UPGRADE, false);
        }
        else if (data.m_u32FashionID == (uint)ZM_PACKAGE_FASHION_COMMAND.UPGRADE_FAIL)
        {
            EventWrapper.Dispatch(GameEvent.FASHION_UPGRADE, true);
        }
        else
        {
            EventWrapper.Dispatch(GameEvent.FASHION_UPGRADE, false);
        }

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventGVGInfo(cs_packet_event_base EventBase)
    {
        cs_packet_gvg_info data = (cs_packet_gvg_info)EventBase;
        m_PlayerData.GVGInfoUpdate(data);
        EventWrapper.Dispatch(GameEvent.GVG_INFO_UPDATE);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventInvestInfo(cs_packet_event_base EventBase)
    {
        cs_invest_info data = (cs_invest_info)EventBase;
        m_PlayerData.InvestInfoUpdate(data);
        EventWrapper.Dispatch(GameEvent.INVEST_PLAN_INFO);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventSystemNotify(cs_packet_event_base EventBase)
    {
        cs_system_notify data = (cs_system_notify)EventBase;
        m_PlayerData.SystemNotify(data);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventCampaignGuard(cs_packet_event_base EventBase)
    {
        cs_packet_campaign_guard data = (cs_packet_campaign_guard)EventBase;
        m_PlayerData.CampaignGuardUpdate(data);
        EventWrapper.Dispatch(GameEvent.CAMPAIGN_GUARD);

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventCampaignEndless(cs_packet_event_base EventBase)
    {
        cs_packet_campaign_endless data = (cs_packet_campaign_endless)EventBase;
        m_PlayerData.CampaignEndlessUpdate(data);
        EventWrapper.Dispatch(GameEvent.CAMPAIGN_ENDLESS);

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventCampaignFast(cs_packet_event_base EventBase)
    {
        cs_packet_campaign_fast data = (cs_packet_campaign_fast)EventBase;
        m_PlayerData.CampaignFastUpdate(data);
        EventWrapper.Dispatch(GameEvent.CAMPAIGN_FAST);

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventCampaignFastRank(cs_packet_event_base EventBase)
    {
        cs_packet_campaign_fast_rank data = (cs_packet_campaign_fast_rank)EventBase;
        m_PlayerData.CampaignFastRankUpdate(data);
        EventWrapper.Dispatch(GameEvent.CAMPAIGN_FAST_RANK);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores the guard ranking without raising an event; the endless ranking below does raise one.
    /// </summary>
    public ZM_ERRORCODE OnEventCampaignGuardRank(cs_packet_event_base EventBase)
    {
        cs_packet_campaign_guard_rank data = (cs_packet_campaign_guard_rank)EventBase;
        m_PlayerData.CampaignFastGuardUpdate(data);

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventCampaignEndlessRank(cs_packet_event_base EventBase)
    {
        cs_packet_campaign_endless_rank data = (cs_packet_campaign_endless_rank)EventBase;
        m_PlayerData.CampaignFastEndlessUpdate(data);

        EventWrapper.Dispatch(GameEvent.CAMPAIGN_ENDLESS_RANK);

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventPackageFashion(cs_packet_event_base EventBase)
    {
        cs_packet_package_fashion data = (cs_packet_package_fashion)EventBase;
        m_PlayerData.FashionUpdate(data);
        EventWrapper.Dispatch(GameEvent.FASHION_UPDATE);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventFastRewardUpdate(cs_packet_event_base EventBase)
    {
        cs_packet_fast_reward_notify data = (cs_packet_fast_reward_notify)EventBase;
        m_PlayerData.FastRewardUpdate(data);
        EventWrapper.Dispatch(GameEvent.FAST_REWARD_UPDATE);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Accepts the fast reward response without storing it or raising events.
    /// </summary>
    public ZM_ERRORCODE OnEventFastRewardResp(cs_packet_event_base EventBase)
    {
        cs_packet_fast_reward_resp data = (cs_packet_fast_reward_resp)EventBase;

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventUnionList(cs_packet_event_base EventBase)
    {
        cs_union_list data = EventBase as cs_union_list;

        m_PlayerData.UnionListUpdate(data);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores a guild operation answer and raises UNION_OPERATE_ANSWER for every result. On
    /// success, command ids 1 and 8 also trigger a combat power change.
    /// </summary>
    public ZM_ERRORCODE OnEventUnionOperate(cs_packet_event_base EventBase)
    {
        cs_union_operate_answer data = EventBase as cs_union_operate_answer;
        m_PlayerData.UnionOperateUpdate(data);
        EventWrapper.Dispatch(GameEvent.UNION_OPERATE_ANSWER);

        if (data.i32ErrorCode == 0)
        {
            if (data.u32CommandID == 1 || data.u32CommandID == 8)
            {
                EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);
            }
        }

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventUnionInfo(cs_packet_event_base EventBase)
    {
        cs_union_info data = (cs_union_info)EventBase;

        m_PlayerData.UnionInfoUpdate(data);
        EventWrapper.Dispatch(GameEvent.UNION_INFO);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Queues a server control command on player data; nothing is executed here.
    /// </summary>
    public ZM_ERRORCODE OnEventControlCommand(cs_packet_event_base EventBase)
    {
        cs_packet_control_command data = (cs_packet_control_command)EventBase;

        m_PlayerData.AddControlCommand(data);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// The multi-player handlers below only queue frame-sync, player-data and player-add packets on
    /// player data. Code elsewhere consumes them in order.
    /// </summary>
    public ZM_ERRORCODE OnEventMultiPlayerFrameSync(cs_packet_event_base EventBase)
    {
        cs_packet_multi_frame_sync data = (cs_packet_multi_frame_sync)EventBase;

        m_PlayerData.AddMultiPlayerFrameSync(data);
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventMultiPlayerData(cs_packet_event_base EventBase)
    {
        cs_packet_multi_player_data data = (cs_packet_multi_player_data)EventBase;

        m_PlayerData.AddMultiPlayerData(data);
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventMultiPlayerAdd(cs_packet_event_base EventBase)
    {
        cs_packet_multi_player_add data = (cs_packet_multi_player_add)EventBase;

        m_PlayerData.AddMultiPlayerAdd(data);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores the role list, reports the register time to the device layer and raises
    /// RoleListUpdate.
    /// </summary>
    public ZM_ERRORCODE OnEventRoles(cs_packet_event_base EventBase)
    {
        cs_packet_role_list roleList = (cs_packet_role_list)EventBase;
        m_PlayerData.UpdateRoleList(roleList);
        // roleEnumTime is scaled by 1000 before it is passed on; a value of 1500 is sent as
        // 1500000.
        DeviceProxy.SetRegisterTime(Game.CSStart.roleEnumTime * 1000);
        EventWrapper.Dispatch(GameEvent.RoleListUpdate);
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventTeamOperateAnswer(cs_packet_event_base EventBase)
    {
        cs_team_operate_answer data = (cs_team_operate_answer)EventBase;
        m_PlayerData.UpdateTeamOperate(data);
        EventWrapper.Dispatch(GameEvent.TEAM_OPERATE);
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventTeamListAnswer(cs_packet_event_base EventBase)
    {
        cs_team_list data = (cs_team_list)EventBase;
        m_PlayerData.UpdateTeamList(data);
        EventWrapper.Dispatch(GameEvent.TEAM_LIST_INFO);
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventTeamInfoAnswer(cs_packet_event_base EventBase)
    {
        cs_team_member_list data = (cs_team_member_list)EventBase;
        m_PlayerData.UpdateTeamMemberInfo(data);
        EventWrapper.Dispatch(GameEvent.TEAM_MEMBER_INFO);
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventTeamCampaignInfo(cs_packet_event_base EventBase)
    {
        cs_team_campaign_info data = EventBase as cs_team_campaign_info;
        m_PlayerData.UpdateTeamCampaignInfo(data);
        EventWrapper.Dispatch(GameEvent.TEAM_CAMPAIGN_INFO);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Turns a guild system notice into a chat message in the guild system channel and hands it to
    /// UpdateMessage. Most notices name a member: the member's name is replaced by a localized
    /// "you" text when it matches the own role name, and is otherwise wrapped in "[FF4800]" ...
    /// "[-]" color tags. The notice's tips text follows the name.
    /// </summary>
    public ZM_ERRORCODE OnEventUnionMsg(cs_packet_event_base EventBase)
    {
        cs_union_system_msg data = EventBase as cs_union_system_msg;
        cs_packet_message msg = new cs_packet_message();
        // Every message starts on the guild system channel; only id 10 switches to the personal
        // channel below.
        msg.m_u32CommandId = ZM_MESSAGE_OPERATE_COMMAND.SYSTEM_GUILD;
        switch (data.u32MsgID)
        {
            case 1:
                // The tips text is run through ConvertString.Replace with the guild level wrapped
                // in green tags, for example "[00ff00]5[-]".
                msg.m_szMessage = ConvertString.Replace(GetTipsInfo(ZM_TIPS_INFO.GUILD_LEVELUP), "[00ff00]" + data.i32GuildLevel + "[-]");
                break;
            case 4:
                // Besides the chat line, a join notice naming the own role shows a success tip
                // with the current guild name.
                msg.m_szMessage = (m_PlayerData.m_szRoleName == data.pszMemberName ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cs_start_yous): "[FF4800]" + data.pszMemberName + "[-]") + GetTipsInfo(ZM_TIPS_INFO.GUILD_MEMBER_JOIN);
                if (m_PlayerData.m_szRoleName == data.pszMemberName)
                {
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.add_guild_success, m_PlayerData.m_csUnionName));
                }
                break;
            case 5:
                msg.m_szMessage = (m_PlayerData.m_szRoleName == data.pszMemberName ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cs_start_yous) : "[FF4800]" + data.pszMemberName + "[-]") + GetTipsInfo(ZM_TIPS_INFO.GUILD_MEMBER_QUIT);
                break;
            case 6:
                msg.m_szMessage = (m_PlayerData.m_szRoleName == data.pszMemberName ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cs_start_yous) : "[FF4800]" + data.pszMemberName + "[-]") + GetTipsInfo(ZM_TIPS_INFO.GUILD_KICK_OUT_MEMBER);
                break;
            case 7:
                msg.m_szMessage = (m_PlayerData.m_szRoleName == data.pszMemberName ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cs_start_yous) : "[FF4800]" + data.pszMemberName + "[-]") + GetTipsInfo(ZM_TIPS_INFO.GUILD_BECOME_VICE_GUILDMASTER);
                break;
            case 8:
                msg.m_szMessage = (m_PlayerData.m_szRoleName == data.pszMemberName ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cs_start_yous) : "[FF4800]" + data.pszMemberName + "[-]") + GetTipsInfo(ZM_TIPS_INFO.GUILD_BECOME_MEMBER);
                break;
            case 9:
                msg.m_szMessage = (m_PlayerData.m_szRoleName == data.pszMemberName ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cs_start_yous) : "[FF4800]" + data.pszMemberName + "[-]") + GetTipsInfo(ZM_TIPS_INFO.GUILD_BECOME_GUILDMASTER);
                break;
            case 10:
                // Id 10 (dismiss) goes to the personal system channel, presumably because the
                // guild channel no longer applies.
                msg.m_u32CommandId = ZM_MESSAGE_OPERATE_COMMAND.SYSTEM_PERSONAL;
                msg.m_szMessage = GetTipsInfo(ZM_TIPS_INFO.GUILD_DISMISS);
                break;
            case 12:
                msg.m_szMessage = GetTipsInfo(ZM_TIPS_INFO.GUILD_ANNOUNCEMENT_UPDATE);
                break;
            case 11:
                // Id 11 starts from a localized text that takes the guild level. If role names are
                // listed, a second localized text is appended, then each name numbered from 1.
                msg.m_szMessage = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cs_start_1, data.i32GuildLevel.ToString());
                if (data.RoleNames.Length > 0)
                {
                    msg.m_szMessage += Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cs_start_2);
                    for (int i = 0; i < data.RoleNames.Length; i++)
                    {
                        // Each entry looks like "1、[FF4800]Name[-] ", with a trailing space after
                        // each name.
                        msg.m_szMessage += (i + 1) + "、" +"[FF4800]"+ data.RoleNames[i]+"[-] " ;
                    }
                }
                break;
            default:
                break;
        }
        // Called for every id, including unlisted ones. For those, the message keeps its default
        // text and the guild system channel.
        m_PlayerData.UpdateMessage(msg);
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventGMNotify(cs_packet_event_base EventBase)
    {
        cs_packet_GM_notify data = EventBase as cs_packet_GM_notify;
        m_PlayerData.UpdateGMNotify(data);
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventPartyInviteState(cs_packet_event_base EventBase)
    {
        cs_packet_party_invite_state state = EventBase as cs_packet_party_invite_state;
        m_PlayerData.UpdatePartyInviteState(state);
        EventWrapper.Dispatch(GameEvent.PARTY_INVITE_STATE);
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventLoginNotify(cs_packet_event_base EventBase)
    {
        cs_packet_login_notify login = EventBase as cs_packet_login_notify;
        m_PlayerData.UpdateLoginNotify(login);        

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores VIP privileges and raises the attribute event, since privileges feed values such as
    /// the vigor cap read in OnEventRoleBaseAttr.
    /// </summary>
    private ZM_ERRORCODE OnEventVIPPrerogative(cs_packet_event_base EventBase)
    {
        cs_packet_vip_prerogative prerogative = EventBase as cs_packet_vip_prerogative;
        m_PlayerData.UpdateVIPPrerogative(prerogative);

        EventWrapper.Dispatch(GameEvent.ROLE_ATTR);
        PlayerAttrUpdate();
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventGameRecharge(cs_packet_event_base EventBase)
    {
        cs_packet_game_recharge recharge = EventBase as cs_packet_game_recharge;

        m_PlayerData.UpdateGameRecharge(recharge);
        EventWrapper.Dispatch(GameEvent.GAME_RECHARGE);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventRechargeMask(cs_packet_event_base EventBase)
    {
        cs_packet_game_recharge mask = EventBase as cs_packet_game_recharge;

        m_PlayerData.UpdateRechargeMask(mask);
        EventWrapper.Dispatch(GameEvent.GAME_RECHARGE);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventMonthCardInfo(cs_packet_event_base EventBase)
    {
        cs_packet_month_card data = EventBase as cs_packet_month_card;

        m_PlayerData.UpdateMonthCardInfo(data);
        EventWrapper.Dispatch(GameEvent.MONTH_CARD);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventCDInfo(cs_packet_event_base EventBase)
    {
        cs_packet_cooldown_info data = EventBase as cs_packet_cooldown_info;

        m_PlayerData.UpdateCooldownInfo(data);
        EventWrapper.Dispatch(GameEvent.CooldownInfoUpdate);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventRechargeCompensate(cs_packet_event_base EventBase)
    {
        cs_packet_recharge_compensate data = EventBase as cs_packet_recharge_compensate;

        m_PlayerData.UpdateRechargeCompensate(data);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventRunestoneItem(cs_packet_event_base EventBase)
    {
        cs_packet_runestone_item_data data = EventBase as cs_packet_runestone_item_data;

        m_PlayerData.UpdateRunestoneItem(data);
        EventWrapper.Dispatch(GameEvent.RUNESTONE_ITEM_UPDATE);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Reports the rune stone operation to analytics before it is stored. RUNESTONE_OPERATE_ANSWER
    /// is raised for every operation type except LOTTERY, which has its own update packet handled
    /// by OnEventRunestoneLottery.
    /// </summary>
    private ZM_ERRORCODE OnEventRunestoneOperate(cs_packet_event_base EventBase)
    {
        cs_packet_runestone_operate_answer data = EventBase as cs_packet_runestone_operate_answer;

        DataEyeSDK.EquipRuneStone(data);
        m_PlayerData.UpdateRunestoneOperateAnswer(data);
        if ((ZM_RUNESTONE_OPERATE_TYPE)m_PlayerData.m_kRunestoneOperateAnswer.m_u16OperateType != ZM_RUNESTONE_OPERATE_TYPE.LOTTERY)
        {
            EventWrapper.Dispatch(GameEvent.RUNESTONE_OPERATE_ANSWER);
        }
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventCampaignMountFight(cs_packet_event_base EventBase)
    {
        cs_packet_campaign_endless data = EventBase as cs_packet_campaign_endless;

        m_PlayerData.CampaignMountFightUpdate(data);
        EventWrapper.Dispatch(GameEvent.CAMPAIGN_MOUNT_FIGHT);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventCampaignQinNa(cs_packet_event_base EventBase)
    {
        cs_packet_campaign_guard data = EventBase as cs_packet_campaign_guard;

        m_PlayerData.CampaignQinNaUpdate(data);
        EventWrapper.Dispatch(GameEvent.CAMPAIGN_QIN_NA);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventCampaignMountFightRank(cs_packet_event_base EventBase)
    {
        cs_packet_campaign_endless_rank data = EventBase as cs_packet_campaign_endless_rank;

        m_PlayerData.CampaignMountFightRankUpdate(data);
        EventWrapper.Dispatch(GameEvent.CAMPAIGN_MOUNT_FIGHT_RANK);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventCaravanOperate(cs_packet_event_base EventBase)
    {
        cs_packet_caravan_operate_answer data = EventBase as cs_packet_caravan_operate_answer;

        DataEyeSDK.Car(data);
        m_PlayerData.UpdateCaravanOperateAnswer(data);
        EventWrapper.Dispatch(GameEvent.CARAVAN_OPERATE_ANSWER);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventCaravanEvent(cs_packet_event_base EventBase)
    {
        cs_packet_caravan_event_info data = EventBase as cs_packet_caravan_event_info;

        m_PlayerData.UpdateCaravanEventInfo(data);
        EventWrapper.Dispatch(GameEvent.CARAVAN_EVENT_NOTIFY);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventPlayerReturnReward(cs_packet_event_base EventBase)
    {
        cs_packet_player_return_reward data = EventBase as cs_packet_player_return_reward;

        m_PlayerData.UpdatePlayerReturnReward(data);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Uses the return-reward packet type for the overflow vigor data and passes it to a separate
    /// update method.
    /// </summary>
    private ZM_ERRORCODE OnEventUpdateVigorOverflowGetback(cs_packet_event_base EventBase)
    {
        cs_packet_player_return_reward data = EventBase as cs_packet_player_return_reward;

        m_PlayerData.UpdateVigorOverflowGetback(data);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventRunestoneLottery(cs_packet_event_base EventBase)
    {
        cs_packet_runestone_lottery_data data = EventBase as cs_packet_runestone_lottery_data;

        m_PlayerData.UpdateRunestoneLottery(data);
        EventWrapper.Dispatch(GameEvent.RUNESTONE_LOTTERY_UPDATE);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventDailyLoginReward(cs_packet_event_base EventBase)
    {
        cs_packet_daily_login_reward data = EventBase as cs_packet_daily_login_reward;

        m_PlayerData.UpdateDailyLoginReward(data);

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OnEventEquipRecommend(cs_packet_event_base EventBase)
    {
        cs_equip_recommend_info EquipRecommend = (cs_equip_recommend_info)EventBase;
        m_PlayerData.m_MainChar.UpdateEquipRecommend(EquipRecommend);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Passes the server's anti-cheat payload to the TSS SDK. The length is cast to ushort, so it
    /// only fits payloads of up to 65535 bytes.
    /// </summary>
    public ZM_ERRORCODE OnEventTssData(cs_packet_event_base EventBase)
    {
        cs_packet_tss_data data = (cs_packet_tss_data)EventBase;
        TssSdk.TssSdkRcvAntiData(data.m_pData, (ushort)data.m_pData.Length);
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventZeroRevenueInfo(cs_packet_event_base EventBase)
    {
        cs_packet_zero_revenue_info info = EventBase as cs_packet_zero_revenue_info;

        m_PlayerData.UpdateZeroRevenueInfo(info);

        EventWrapper.Dispatch(GameEvent.ZeroRevenueNotify);

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventEquipMaterial(cs_packet_event_base EventBase)
    {
        EquipMaterialInfoPacket info = EventBase as EquipMaterialInfoPacket;
        m_PlayerData.UpdateEquipMaterial(info);

        EventWrapper.Dispatch(GameEvent.EquipMaterialUpdate);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Arena shop purchases reuse the purchase answer store but raise their own ArenaShopResult
    /// event and skip the general purchase prompts.
    /// </summary>
    private ZM_ERRORCODE OnEventArenaShopResult(cs_packet_event_base EventBase)
    {
        cs_packet_purchase_answer pb = EventBase as cs_packet_purchase_answer;
        m_PlayerData.UpdatePurchaseAnswer(pb);

        EventWrapper.Dispatch(GameEvent.ArenaShopResult);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// The adventure data packet updates the data and raises Daily_Adventure_Event. The info packet
    /// below is the same type but only updates the state and raises nothing.
    /// </summary>
    private ZM_ERRORCODE OnEventDailyAdventure(cs_packet_event_base EventBase)
    {
        cs_packet_daily_adventure info = EventBase as cs_packet_daily_adventure;
        m_PlayerData.UpdateDailyAdventureData(info);

        EventWrapper.Dispatch(GameEvent.Daily_Adventure_Event);
        return ZM_ERRORCODE.OK;   
    }

    private ZM_ERRORCODE OnEventDailyAdventureInfo(cs_packet_event_base EventBase)
    {
        cs_packet_daily_adventure info = EventBase as cs_packet_daily_adventure;
        m_PlayerData.UpdateDailyAdventureDataState(info);
        
        return ZM_ERRORCODE.OK;  
    }

    private ZM_ERRORCODE OnEventSpecialItem(cs_packet_event_base EventBase)
    {
        SpecialItemInfoPacket info = EventBase as SpecialItemInfoPacket;
        m_PlayerData.UpdateSpecialItem(info);

        return ZM_ERRORCODE.OK;
    }
    
    private ZM_ERRORCODE OnEventPartyLootConfig(cs_packet_event_base EventBase)
    {
        PartyLootConfigInfoPacket info = EventBase as PartyLootConfigInfoPacket;
        m_PlayerData.UpdatePartyLootConfig(info);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Applies the friendship vigor gift results. Any error shows a matching localized tip and
    /// returns before the shared FriendShipGift event is raised. On success, the Command field
    /// selects how the received and sent gift maps, and the settings, change; the event is then
    /// raised.
    /// </summary>
    private ZM_ERRORCODE OnFriendShipGift(cs_packet_event_base EventBase)
    {
        cs_packet_friendship_gift_result data = (cs_packet_friendship_gift_result)EventBase;
        if (data.Result != FriendshipGiftErrorCode.ZM_ERROR_OK)
        {
            switch (data.Result)
            {
                case FriendshipGiftErrorCode.ZM_ERROR_OBJ_CLOASE_FRIENDSHIP_GIFT:
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cs_start_1));
                    break;
                case FriendshipGiftErrorCode.ZM_ERROR_OBJ_FRIENDSHIP_GIFT_FULL:
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cs_start_2));
                    break;
                case FriendshipGiftErrorCode.ZM_ERROR_OBJ_FRIENDSHIP_NOT_FOUND:
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cs_start_3));
                    break;
                case FriendshipGiftErrorCode.ZM_ERROR_OBJ_FRIENDSHIP_ONCE:
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cs_start_4));
                    break;
                case FriendshipGiftErrorCode.ZM_ERROR_OBJ_FRIENDSHIP_REWARD_MAX:
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cs_start_5));
                    break;
                case FriendshipGiftErrorCode.ZM_ERROR_OBJ_FRIENDSHIP_REWARD_SET:
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cs_start_6));
                    break;
                case FriendshipGiftErrorCode.ZM_ERROR_OBJ_FRIENDSHIP_SEND_MAX:
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cs_start_7));
                    break;
                default:
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cs_start_8));
                    break;
            }            
            // Errors change no gift data, so listeners aren't notified.
            return ZM_ERRORCODE.OK;
        }
        switch (data.Command)
        {
            // A full list of gifts received replaces the whole map. Each entry is rebuilt with a
            // fixed vigor value of 6 and the sender's name, career, level, combat power and VIP
            // type, keyed by role id.
            case emFriendShipGiftSubID.emFriendShipGiftSendToMeList:
                Game.PlayerData.Id2VigorGift.Clear();
                for (int i = 0; i < data.PlayerStateList.Length; i++)
                {
                    cs_packet_player_state_base curPlayerState = data.PlayerStateList[i];
                    VigorGiftFromFriend vigorGift = new VigorGiftFromFriend();
                    vigorGift.RoleId = curPlayerState.m_u64PlayerID;
                    vigorGift.Vigor = 6;
                    vigorGift.RoleName = curPlayerState.m_roleName;
                    vigorGift.Carrier = curPlayerState.m_u16CareerID;
                    vigorGift.Level = curPlayerState.m_level;
                    vigorGift.CombatPower = curPlayerState.m_combatPower;
                    vigorGift.m_iQQVipType = curPlayerState.m_iQQVipType;
                    Game.PlayerData.Id2VigorGift[vigorGift.RoleId] = vigorGift;
                }
                break;
            // A full list of friends already given to replaces the donation map. Only role ids are
            // kept, since an entry's presence is what the UI needs.
            case emFriendShipGiftSubID.emFriendShipGiftSendToOthersList:
                Game.PlayerData.Id2VigorDonation.Clear();
                for (int i = 0; i < data.PlayerStateList.Length; i++)
                {
                    cs_packet_player_state_base curPlayerState = data.PlayerStateList[i];
                    VigorDonation2Friend vigor = new VigorDonation2Friend();
                    vigor.RoleId = curPlayerState.m_u64PlayerID;
                    Game.PlayerData.Id2VigorDonation[vigor.RoleId] = vigor;
                }
                break;
            // A single successful gift adds the receiver to the donation map, which also
            // deduplicates by role id, and shows a success tip.
            case emFriendShipGiftSubID.emFriendShipGiftSendToOther:
                VigorDonation2Friend movedInVigor = new VigorDonation2Friend();
                movedInVigor.RoleId = data.RoleId;
                Game.PlayerData.Id2VigorDonation[movedInVigor.RoleId] = movedInVigor;
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cs_start_9));
                break;
            // An incremental gift list merges into the existing map. Existing entries are updated
            // in place and missing ones are created. Unlike the full list, m_iQQVipType is not
            // set, so an updated entry keeps its previous value.
            case emFriendShipGiftSubID.emFriendShipGiftSendToMe:
                for (int i = 0; i < data.PlayerStateList.Length; i++)
                {
                    cs_packet_player_state_base curPlayerState = data.PlayerStateList[i];
                    VigorGiftFromFriend vigorGift = null;
                    if (!Game.PlayerData.Id2VigorGift.TryGetValue(curPlayerState.m_u64PlayerID, out vigorGift))
                    {
                        vigorGift = new VigorGiftFromFriend();
                        Game.PlayerData.Id2VigorGift[curPlayerState.m_u64PlayerID] = vigorGift;
                    }
                    vigorGift.RoleId = curPlayerState.m_u64PlayerID;
                    vigorGift.Vigor = 6;
                    vigorGift.RoleName = curPlayerState.m_roleName;
                    vigorGift.Carrier = curPlayerState.m_u16CareerID;
                    vigorGift.Level = curPlayerState.m_level;
                    vigorGift.CombatPower = curPlayerState.m_combatPower;
                }
                break;
            // Claiming one gift removes that sender's entry if present, then shows the claim tip
            // even when no entry existed.
            case emFriendShipGiftSubID.emFriendShipGiftGet:
                if (Game.PlayerData.Id2VigorGift.ContainsKey(data.RoleId))
                {
                    Game.PlayerData.Id2VigorGift.Remove(data.RoleId);
                }
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cs_start_10));
                break;
            case emFriendShipGiftSubID.emFriendShipGiftGetAll:
                Game.PlayerData.Id2VigorGift.Clear();
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cs_start_11));
                break;
            // Both the player data flag and the pending request copy are updated, so a later
            // request sends the setting the server just confirmed.
            case emFriendShipGiftSubID.emFriendShipGiftFuncSet:
                Game.PlayerData.RefuseDonation = data.RefuseDonation;
                Game.PlayerData.m_friendshipGiftRequest.RefuseDonation = data.RefuseDonation;
                break;
            // Base info sets the same refuse flag, plus the number of gifts already taken and the
            // maximum allowed.
            case emFriendShipGiftSubID.emFriendShipGiftBaseInfo:
                Game.PlayerData.RefuseDonation = data.RefuseDonation;
                Game.PlayerData.m_friendshipGiftRequest.RefuseDonation = data.RefuseDonation;
                Game.PlayerData.HasGotVigorGiftFromFriendNum = data.HasGotGiftNum;
                Game.PlayerData.MaxGotVigorGiftFromFriendNum = data.MaxGotGiftNum;
                break;
            default:
                break;
        }
        EventWrapper.Dispatch(GameEvent.FriendShipGift);
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventMealGiftFlag(cs_packet_event_base EventBase)
    {
        LuxuryMealInfoPacket info = EventBase as LuxuryMealInfoPacket;
        m_PlayerData.UpdateMealGiftFlag(info);

        EventWrapper.Dispatch(GameEvent.LuxuryMealUpdate);
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventRmbQuery(cs_packet_event_base EventBase)
    {
        cs_packet_rmb_query packet = EventBase as cs_packet_rmb_query;
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Stores the platform VIP level returned for the query sent in OnEventEnterWorld, cast
    /// straight to QQVipType.
    /// </summary>
    private ZM_ERRORCODE OnEventPlatformVipQuery(cs_packet_event_base EventBase)
    {
        cs_packet_platform_vip_query data = EventBase as cs_packet_platform_vip_query;
        Game.PlayerData.m_qqVip = (QQVipType)data.m_vipLevel;
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE OnEventAddMail(cs_packet_event_base EventBase)
    {
        cs_packet_email_list data = EventBase as cs_packet_email_list;
        m_PlayerData.EmailListUpdate(data);

        EventWrapper.Dispatch(GameEvent.AddEmail);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Copies the mail operation result into a single reusable answer object, creating it on first
    /// use. Listeners of ReadEmail then read that object rather than the packet.
    /// </summary>
    private ZM_ERRORCODE OnEventReadMail(cs_packet_event_base EventBase)
    {
        cs_packet_email_answer data = EventBase as cs_packet_email_answer;

        if (m_PlayerData.emailOperateAnswer == null)
        {
            m_PlayerData.emailOperateAnswer = new cs_packet_email_answer();
        }
        m_PlayerData.emailOperateAnswer.m_u32PacketID = data.m_u32PacketID;
        m_PlayerData.emailOperateAnswer.m_u32ErrorCode = data.m_u32ErrorCode;
        m_PlayerData.emailOperateAnswer.m_u32MailId = data.m_u32MailId;

        EventWrapper.Dispatch(GameEvent.ReadEmail); 
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Replaces the guild skill levels with the packet's array. It then raises the skill, combat
    /// power and guide events, since skill levels affect stats.
    /// </summary>
    private ZM_ERRORCODE OnEventGuildSpell(cs_packet_event_base EventBase)
    {
        GuildSpellLevelInfo data = EventBase as GuildSpellLevelInfo;
        m_PlayerData.GuildSpellLevels = data.m_i32GuildSpellLevels;

        EventWrapper.Dispatch(GameEvent.GuildSpellUpdate);
        EventWrapper.Dispatch(GameEvent.ROLE_COMBATPOWER_CHANGE);
        EventWrapper.Dispatch(GameEvent.OperateGuideTip);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// The packet body is unused; its arrival alone resets the normal-level attempt counts in
    /// player data.
    /// </summary>
    private ZM_ERRORCODE OnEventResetNormalLevelTimes(cs_packet_event_base EventBase)
    {
        m_PlayerData.NormalLevelTimesUpdate();

        EventWrapper.Dispatch(GameEvent.NormalTimesUpdate);

        return ZM_ERRORCODE.OK;
    }
    #endregion

    #region 结果处理
    /// <summary>
    /// Shows the UI result of a reward claim, using the answer stored by OnEventGetRewardAnswer.
    /// Non-zero error codes show a bag-full panel, popup or warning, or log a warning for unlisted
    /// codes. Success opens the popup or tip for the reward type.
    /// </summary>
    private void GetRewardResult()
    {
        cs_table table = dbc.m_Table;
        cs_get_reward_answer rewardAnswer = m_PlayerData.m_GetRewardAnswer;

        switch (rewardAnswer.m_i32ErrorCode)
        {
            case 272:
            case 12288:
                UI.PromptUI.ShowBackpackFullPanel("FromReward");
                break;
            case 60:
                UI.PromptUI.ShowPopupPanel(PopupType.RUNESTONE_BAG_FULL);
                break;
            case 58:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.vip_level_lack));
                break;
            case 259:
                UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                break;
            case 280:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.arena_coin_lack));
                break;
            // The reward type alone selects the popup. Types handled elsewhere, such as FAST_GET
            // and EMAIL, fall through with no prompt.
            case 0:
                Debuger.Log("get reward result answer reward type = ZM_GET_REWARD_TYPE." + rewardAnswer.m_u32RewardType);
                switch (rewardAnswer.m_u32RewardType)
                {
                    case ZM_GET_REWARD_TYPE.GIFT:
                        UI.PromptUI.ShowRewardPopup(RewardPopupType.RedeemCodeReward);
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_FIGHT_GODESS:
                    case ZM_GET_REWARD_TYPE.FIGHT_GOD:
                        UI.PromptUI.ShowRewardPopup(RewardPopupType.DemonGodReward);
                        break;
                    case ZM_GET_REWARD_TYPE.ARENA_RANKING:
                        UI.PromptUI.ShowRewardPopup(RewardPopupType.ArenaRankReward);
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_DAILY_MEAL:
                        if (rewardAnswer.m_puiIconInfoID.Length > 0)
                        {
                            // The meal tip uses the first icon entry's count. The guard on
                            // m_puiIconInfoID length assumes m_piIconInfoCount has at least as
                            // many entries.
                            DynamicTextType mealText = m_PlayerData.GetMealType() == 0 ? DynamicTextType.RewardPopupPanel_20 : DynamicTextType.RewardPopupPanel_21;
                            PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(mealText, dbc.m_Table.GetEmallItemName(0), rewardAnswer.m_piIconInfoCount[0].ToString()));
                        }
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_GUILD_DAILY:
                        UI.PromptUI.ShowRewardPopup(RewardPopupType.GuildGiftReward);
                        break;
                    case ZM_GET_REWARD_TYPE.LOTTERY:
                        UI.PromptUI.ShowRewardPopup(RewardPopupType.LotteryReward);
                        break;
                    // For main quest rewards, the first reward equipment whose table type is 0 to
                    // 9 closes the current panel and opens the equipment gain panel. The start
                    // level is read from the bag slot given by m_piEquipIndex. The id is then
                    // zeroed so the same reward isn't shown again, and the loop stops after that
                    // one item.
                    case ZM_GET_REWARD_TYPE.MAIN_TASK:
                        for (int i = 0; i < rewardAnswer.m_puiEquipID.Length; i++)
                        {
                            if (rewardAnswer.m_puiEquipID[i] == 0)
                            {
                                continue;
                            }

                            int equipType = table.GetEquipType(rewardAnswer.m_puiEquipID[i]);
                            if (equipType >= 0 && equipType <= 9)
                            {
                                GameUI.CloseCurrent();
                                cs_item_data item = m_PlayerData.m_pItem[rewardAnswer.m_piEquipIndex[i]];
                                GameUI.OpenPanel<uint, int>("equip_quest_gain", rewardAnswer.m_puiEquipID[i], item != null ? item.m_iStartLevel : 0);
                                // Zeroing the id marks the item as shown in the stored answer,
                                // which later reads of m_GetRewardAnswer will see.
                                rewardAnswer.m_puiEquipID[i] = 0;
                                break;
                            }
                        }

                        // The quest-item flag is raised only while the main UI exists, for that UI
                        // to pick up.
                        if (UI.MainUI != null)
                        {
                            m_PlayerData.State.IsQuestItem = true;
                        }
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_OSA:
                        // OSA reward 8 shows the arena score popup. Reward 9 first presents the
                        // first holy weapon found among the other ids, zeroing it like the main
                        // quest case, then shows the guild fight score popup.
                        if (rewardAnswer.m_i32OsaID == 8)
                        {
                            UI.PromptUI.ShowRewardPopup(RewardPopupType.ArenaScoreReward);
                        }
                        else if (rewardAnswer.m_i32OsaID == 9)
                        {
                            for (int i = 0; i < rewardAnswer.m_puiOtherID.Length; i++)
                            {
                                if (rewardAnswer.m_puiOtherID[i] == 0)
                                {
                                    continue;
                                }

                                ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(rewardAnswer.m_puiOtherID[i]);
                                if (itemType != ZM_ITEM_TYPE.HolyWeapon)
                                {
                                    continue;
                                }

                                GameUI.OpenPanel<uint, int>("equip_quest_gain", rewardAnswer.m_puiOtherID[i], 0);
                                rewardAnswer.m_puiOtherID[i] = 0;
                                break;
                            }
                            UI.PromptUI.ShowRewardPopup(RewardPopupType.GuildFightScoreReward);
                        }
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_RMB_BIND_TEMP:
                        if (rewardAnswer.m_puiIconInfoID.Length > 0)
                        {
                            PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.lottery_ingot_add, rewardAnswer.m_piIconInfoCount[0].ToString()));
                        }
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_GUILD_FIGHT:
                        UI.PromptUI.ShowRewardPopup(RewardPopupType.GuildFightReward);
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_FAST_GET:
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_MONTHCARD:
                        UI.PromptUI.ShowRewardPopup(RewardPopupType.MonthCardReward);
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CHARGE_BACK:
                        UI.PromptUI.ShowRewardPopup(RewardPopupType.TopUpCompensateReward);
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAR_MISSION:
                        UI.PromptUI.ShowRewardPopup(RewardPopupType.EscortCaravanReward);
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAR_HELP:
                        UI.PromptUI.ShowRewardPopup(RewardPopupType.AssistCaravanReward);
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_BACK_LOGIN:
                        UI.PromptUI.ShowRewardPopup(RewardPopupType.ReturnLoginReward);
                        break;
                    case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_EMAIL:
                        break;
                    default:
                        break;
                }
                break;
            default:
                Debuger.LogWarning("get reward result answer error = " + rewardAnswer.m_i32ErrorCode);
                break;
        }
    }

    /// <summary>
    /// Acts on the stored campaign fight answer. Success checks that a daily adventure reply still
    /// matches the client's chosen mode, prepares BattleDataInfo and battle flags, picks the level
    /// scene for the fight type and starts loading it. One listed error code ends the activity and
    /// closes all UI; bag-full codes show the bag panel.
    /// </summary>
    private void GameFightAnswer()
    {
        cs_campaign_fight_answer fightAnswer = m_PlayerData.m_CampaignFightAnswer;

        switch (fightAnswer.m_i32ErrorCode)
        {
            case 16394:
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.activity_over));
                GameUI.CloseAll();
                return;
            case 272:
            case 12288:
                UI.PromptUI.ShowBackpackFullPanel("FromReward");
                break;
            case 0:
                // A daily adventure answer whose type differs from the mode the client selected is
                // treated as finished activity, and the UI closes without loading a battle.
                if (CheckNotEnterDailyAdventure(m_PlayerData.m_csFightData.m_u32Type))
                {
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.activity_over));
                    GameUI.CloseAll();
                    return;
                }

                // Battle type and flags are set before the scene load so the level starts with
                // battleStart and battleEnd both false and the indices of the requested stage.
                Game.Battle.type = m_PlayerData.m_csFightData.m_u32Type;
                Game.Battle.battleEnd = false;
                Game.Battle.battleStart = false;
                BattleDataInfo.bigbattleindex = fightAnswer.m_i32CampaignIndex;
                BattleDataInfo.smallbattleindex = fightAnswer.m_i32LevelIndex;
                BattleDataInfo.battledata = null;

                string levelName = null;
                switch (m_PlayerData.m_csFightData.m_u32Type)
                {
                    case ZM_FIGHT_DATA_TYPE.NORMAL:
                        // Progress is copied only while the progress chapter is inside the
                        // campaign array. With five chapters, progress 0 to 4 reads that chapter's
                        // level progress, while progress 5 (all cleared) sets both values to -1.
                        if (m_PlayerData.m_i32CampaignNormalProgress < m_PlayerData.m_pCampaignNormal.Length)
                        {
                            BattleDataInfo.ChapterProgress = m_PlayerData.m_i32CampaignNormalProgress;
                            BattleDataInfo.BarrierProgress = m_PlayerData.m_pCampaignNormal[m_PlayerData.m_i32CampaignNormalProgress].m_i32LevelProgress;
                        }
                        else
                        {
                            BattleDataInfo.ChapterProgress = -1;
                            BattleDataInfo.BarrierProgress = -1;
                        }
                        // GetLevelNormalPanel must return data for the requested stage, because
                        // its prefab name and vigor cost are read immediately afterwards.
                        BattleDataInfo.battledata = m_PlayerData.GetLevelNormalPanel((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex);
                        levelName = BattleDataInfo.battledata.m_szPrefabName;
                        if (BattleDataInfo.battledata.m_i32VigorCost > 0)
                        {
                            DataEyeSDK.itemConsume("体力", "体力", BattleDataInfo.battledata.m_i32VigorCost, "普通副本");
                        }
                        break;
                    case ZM_FIGHT_DATA_TYPE.ELITE:
                        if (m_PlayerData.m_i32CampaignEliteProgress < m_PlayerData.m_pCampaignElite.Length)
                        {
                            BattleDataInfo.ChapterProgress = m_PlayerData.m_i32CampaignEliteProgress;
                            BattleDataInfo.BarrierProgress = m_PlayerData.m_pCampaignElite[m_PlayerData.m_i32CampaignEliteProgress].m_i32LevelProgress;
                        }
                        else
                        {
                            BattleDataInfo.ChapterProgress = -1;
                            BattleDataInfo.BarrierProgress = -1;
                        }
                        BattleDataInfo.battledata = m_PlayerData.GetLevelElitePanel((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex);
                        levelName = BattleDataInfo.battledata.m_szPrefabName;
                        if (BattleDataInfo.battledata.m_i32VigorCost > 0)
                        {
                            DataEyeSDK.itemConsume("体力", "体力", BattleDataInfo.battledata.m_i32VigorCost, "精英副本");
                        }
                        break;
                    case ZM_FIGHT_DATA_TYPE.ARENA:
                        levelName = m_PlayerData.m_csFightData.m_szArenaLevel;
                        break;
                    // Daily adventure modes look up their scene by a fixed mode number and
                    // Game.Battle.fightSubId, which the client must have set when it sent the
                    // request.
                    case ZM_FIGHT_DATA_TYPE.GUARD:
                        levelName = dbc.m_Table.GetDailyAdventureLevel(2, (uint)Game.Battle.fightSubId);
                        break;
                    case ZM_FIGHT_DATA_TYPE.QIN_GUARD:
                        levelName = dbc.m_Table.GetDailyAdventureLevel(3, (uint)Game.Battle.fightSubId);
                        break;
                    case ZM_FIGHT_DATA_TYPE.ENDLESS:
                        levelName = dbc.m_Table.GetDailyAdventureLevel(0, (uint)Game.Battle.fightSubId);
                        break;
                    case ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS:
                        levelName = dbc.m_Table.GetDailyAdventureLevel(1, (uint)Game.Battle.fightSubId);
                        break;
                    case ZM_FIGHT_DATA_TYPE.FAST:
                        levelName = dbc.m_Table.GetDailyAdventureLevel(4, (uint)Game.Battle.fightSubId);
                        break;
                    case ZM_FIGHT_DATA_TYPE.TEAMFIGHT:
                        levelName = dbc.m_Table.GetLevelPartyLevelName((uint)Game.PlayerData.m_TeamMemberList.m_i32LevelInx);
                        break;
                    case ZM_FIGHT_DATA_TYPE.GUILDFIGHT:
                        levelName = m_PlayerData.m_csFightData.m_szArenaLevel;
                        break;
                    case ZM_FIGHT_DATA_TYPE.CAR_ROB:
                        levelName = m_PlayerData.m_csFightData.m_szArenaLevel;
                        break;
                    case ZM_FIGHT_DATA_TYPE.GOD:
                    case ZM_FIGHT_DATA_TYPE.GODDESS:
                        BattleDataInfo.battledata = m_PlayerData.GetLevelGodPanel(BattleDataInfo.evilown);
                        levelName = m_PlayerData.m_csFightData.m_szArenaLevel;
                        break;
                    default:
                        break;
                }
                // Reached for every fight type. For a type not listed above, levelName stays null
                // when it is passed to StartLoad.
                GlobalScene.StartLoad(levelName);
                break;
            default:
                Debuger.LogWarning("fight answer error = " + fightAnswer.m_i32ErrorCode);
                break;
        }
    }

    /// <summary>
    /// Returns true when the server answered with a daily adventure type (guard, Qin guard,
    /// endless, fast or mount endless) that differs from Game.Battle.type. For example, a server
    /// ENDLESS while the client holds GUARD gives true. Any other server type gives false without
    /// looking at the client type.
    /// </summary>
    private bool CheckNotEnterDailyAdventure(ZM_FIGHT_DATA_TYPE srvType)
    {
        if (srvType == ZM_FIGHT_DATA_TYPE.GUARD || srvType == ZM_FIGHT_DATA_TYPE.QIN_GUARD || srvType == ZM_FIGHT_DATA_TYPE.ENDLESS
            || srvType == ZM_FIGHT_DATA_TYPE.FAST || srvType == ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS)
        {
            if (Game.Battle.type != srvType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Shows the result prompt for the stored purchase answer. On success, the tip names the item
    /// from the emall table and the new count from the purchase info panel. Other codes show the
    /// full-stock warning, popups or a logged warning.
    /// </summary>
    private void PurchaseAnswer()
    {
        ZM_PURCHASE_COMMAND purchaseType = m_PlayerData.m_PruchaseAnswer.m_u32CID;
        cs_packet_purchase_info purchaseInfo = m_PlayerData.m_PurchasePanel;

        switch (m_PlayerData.m_PruchaseAnswer.m_i32ErrorCode)
        {
            case 0:
                switch (purchaseType)
                {
                    case ZM_PURCHASE_COMMAND.VIGOR:
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.buy_success_something_add, dbc.m_Table.GetEmallItemName((uint)purchaseType), purchaseInfo.m_i32Vigor.ToString()));
                        break;
                    case ZM_PURCHASE_COMMAND.ArenaCoupon:
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.buy_success_something_add, dbc.m_Table.GetEmallItemName((uint)purchaseType), purchaseInfo.m_i32ArenaFight.ToString()));
                        break;
                    case ZM_PURCHASE_COMMAND.FRIEND_POINT:
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.buy_success_something_add, dbc.m_Table.GetEmallItemName((uint)purchaseType), purchaseInfo.m_i32FriendPoint.ToString()));
                        break;
                    case ZM_PURCHASE_COMMAND.ExpPotion1:
                    case ZM_PURCHASE_COMMAND.ExpPotion2:
                    case ZM_PURCHASE_COMMAND.ExpPotion3:
                    case ZM_PURCHASE_COMMAND.ExpPotion4:
                        // The four potion commands map to ExpPotionCounts and GetEquipMaterialExp
                        // by subtracting 4 from the command value; a command of 5 reads index 1.
                        // The enum values must stay in step with that offset.
                        int potionIndex = (int)purchaseType - 4;
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.buy_success_equip_exp, dbc.m_Table.GetEquipMaterialExp((uint)potionIndex).ToString(), dbc.m_Table.GetEmallItemName((uint)purchaseType), purchaseInfo.ExpPotionCounts[potionIndex].ToString()));
                        break;
                    case ZM_PURCHASE_COMMAND.FashionEssence1:
                    case ZM_PURCHASE_COMMAND.FashionEssence2:
                    case ZM_PURCHASE_COMMAND.FashionEssence3:
                    case ZM_PURCHASE_COMMAND.FashionEssence4:
                    case ZM_PURCHASE_COMMAND.FashionEssence5:
                        // Fashion essence commands subtract 8 to index FashionEssenceCounts; a
                        // command of 10 reads index 2.
                        int essenceIndex = (int)purchaseType - 8;
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.buy_success_something_add, dbc.m_Table.GetEmallItemName((uint)purchaseType), purchaseInfo.FashionEssenceCounts[essenceIndex].ToString()));
                        break;
                    case ZM_PURCHASE_COMMAND.escort_count:
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.buy_success_caravan_escort, "+1"));
                        break;
                    case ZM_PURCHASE_COMMAND.escort_assist_times:
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.buy_success_caravan_assist, "+1"));
                        break;
                    case ZM_PURCHASE_COMMAND.escort_rob_times:
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.buy_success_caravan_rob, "+1"));
                        break;
                    case ZM_PURCHASE_COMMAND.SEARCH_TOKEN:
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.buy_success_something_add, dbc.m_Table.GetEmallItemName((uint)purchaseType), purchaseInfo.m_i32SearchTokenCount.ToString()));
                        break;
                    case ZM_PURCHASE_COMMAND.ESCORT_TOKEN:
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.buy_success_something_add, dbc.m_Table.GetEmallItemName((uint)purchaseType), purchaseInfo.m_i32EscortTokenCount.ToString()));
                        break;
                    default:
                        break;
                }
                break;
            // The same error code gives the "is full" warning only for commands from 0 through
            // FashionEssence5, which have emall item names. Higher commands only log.
            case 6:
                if ((int)purchaseType >= 0 && purchaseType <= ZM_PURCHASE_COMMAND.FashionEssence5)
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.something_is_full, dbc.m_Table.GetEmallItemName((uint)purchaseType)));
                }
                else
                {
                    Debuger.LogWarning("PurchaseAnswer purchaseType = ZM_PURCHASE_COMMAND." + purchaseType + ", error code = " + m_PlayerData.m_PruchaseAnswer.m_i32ErrorCode);
                }
                break;
            case 259:
                UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                break;
            case 12289:
                UI.PromptUI.ShowPopupPanel(PopupType.SoulBagFull);
                break;
            default:
                Debuger.LogWarning("PurchaseAnswer purchaseType = ZM_PURCHASE_COMMAND." + purchaseType + ", error code = " + m_PlayerData.m_PruchaseAnswer.m_i32ErrorCode);
                break;
        }
    }

    /// <summary>
    /// Shows the prompt for the stored generic result, using the error code and, where needed, the
    /// command id (m_u32CID) and sub-command. Pairs that match no case produce no prompt. Unlisted
    /// error codes log a warning and may still show a prompt for specific commands.
    /// </summary>
    private void ResultAnswer()
    {
        cs_result_answer result = m_PlayerData.m_ResultAnswer;

        switch (result.m_i32ErrorCode)
        {
            case 272:
            case 12288:
                UI.PromptUI.ShowBackpackFullPanel(string.Empty);
                break;
            case 60:
                UI.PromptUI.ShowPopupPanel(PopupType.RUNESTONE_BAG_FULL);
                break;
            case 40:
                if (result.m_u32CID == 37)
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.target_offline));
                }
                break;
            case 5:
                if (result.m_u32CID == 26)
                {
                    if (result.m_u32CommandID == 0)
                    {
                        UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_exist_player));
                    }
                }
                else if (result.m_u32CID == 32)
                {
                    if (result.m_u32CommandID == 2)
                    {
                        UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_exist_cdkey));
                    }
                }
                else if (result.m_u32CID == 41)
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.get_award_failure));
                }
                break;
            case 6:
                if (result.m_u32CID == 26)
                {
                    if (result.m_u32CommandID == 0)
                    {
                        UI.PromptUI.ShowPopupPanel(PopupType.OPPOSITE_FRIEND_VALIDATE_FULL);
                    }
                    else if (result.m_u32CommandID == 1)
                    {
                        // When the friend limit error comes back for sub-command 1, the local
                        // friend panel decides whose list is full. With 50 friends and a max of
                        // 50, the own-list-full popup is shown; otherwise the other side's list is
                        // blamed.
                        if (m_PlayerData.GetFriendPanel().m_i32Num >= m_PlayerData.GetFriendPanel().m_i32Max)
                        {
                            UI.PromptUI.ShowPopupPanel(PopupType.SELF_FRIEND_FULL);
                        }
                        else
                        {
                            UI.PromptUI.ShowPopupPanel(PopupType.OPPOSITE_FRIEND_FULL);
                        }
                    }
                }
                break;
            case 16387:
                if (result.m_u32CID == 69)
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.gvg_join_condition));
                }
                break;
            case 9:
                if (result.m_u32CID == 26 && result.m_u32CommandID == 0)
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.add_friend_wait_audit));
                }
                break;
            case 24577:
                if (result.m_u32CID == 26 && result.m_u32CommandID == 0)
                {
                    UI.PromptUI.ShowPopupPanel(PopupType.OPPOSITE_FRIEND_FULL);
                }
                break;
            case 54:
                if (result.m_u32CID == 32 && result.m_u32CommandID == 2)
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cdkey_used));
                }
                break;
            case 55:
                if (result.m_u32CID == 32 && result.m_u32CommandID == 2)
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.same_type_gift_tips));
                }
                break;
            case 276:
                if (result.m_u32CID == 32 && result.m_u32CommandID == 2)
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cdkey_out_of_date));
                }
                break;
            case 69:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.lunch_dinner_had_get));
                break;
            case 70:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.lunch_dinner_error_time));
                break;
            case 71:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.lunch_dinner_no_exist));
                break;
            case 16396:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.quit_can_not_receive_guild_gift));
                break;
            case 0:
                if (result.m_u32CID == 26)
                {
                    if (result.m_u32CommandID == 0)
                    {
                        // The success tip for a friend request substitutes the name kept from the
                        // last chat operation, so that operation must have stored the target name.
                        PublicTipPanel.ShowTipsInfo(ConvertString.Replace(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.add_friend_request_success), m_PlayerData.m_ChatOperate.m_szName));
                    }
                    else if (result.m_u32CommandID == 1)
                    {
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.add_friend_success));
                    }
                }
                break;
            // The fallback logs every unlisted code. Two commands still get prompts: one shows a
            // score replacement failure, and the other shows the bag-full panel only if the bag
            // count has reached its grid count.
            default:
                Debuger.LogWarning("cs_start ResultAnswer error = " + result.m_i32ErrorCode);
                switch (result.m_u32CID)
                {
                    case 71:
                        UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.fast_score_replace_failure));
                        break;
                    case 23:
                        if (m_PlayerData.m_i32ItemNum >= m_PlayerData.m_i32ItemGridNum)
                        {
                            UI.PromptUI.ShowBackpackFullPanel(string.Empty);
                        }
                        else
                        {
                            Debuger.LogWarning("item num:" + m_PlayerData.m_i32ItemNum + ", bag slot num:" + m_PlayerData.m_i32ItemGridNum);
                        }
                        break;
                    default:
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Shows the money-change tip, then consumes the pending attribute flag. A LotteryRmb change
    /// plays the "GetRMB" sound once, and the flag is reset so the next call doesn't repeat it.
    /// </summary>
    private void PlayerAttrUpdate()
    {
        PublicTipPanel.tipMoneyChange();
        if (Game.PlayerData.updateAttr != AttrType.NONE)
        {
            if (Game.PlayerData.updateAttr == AttrType.LotteryRmb)
            {
                UI.PlaySound("GetRMB");
            }
            Game.PlayerData.updateAttr = AttrType.NONE;
        }
    }
    #endregion

    #region Util
    /// <summary>
    /// Looks up tips text in the data table by the enum's numeric value.
    /// </summary>
    public string GetTipsInfo(ZM_TIPS_INFO i32TipsInfo)
    {
        return dbc.m_Table.GetTipsInfoName((uint)i32TipsInfo);
    }
    #endregion

    #region 服务器接口
    /// <summary>
    /// Creates a fresh player object and publishes its data through m_PlayerData and
    /// Game.PlayerData. The handlers dereference m_PlayerData, so this must run before any packet
    /// is dispatched.
    /// </summary>
    public void InitPlayer()
    {
        m_csPlayer = new cs_player();
        // Player data keeps a back-reference to this component; the auth handler writes m_State
        // through it.
        m_csPlayer.m_PlayerData.m_csStart = this;
        m_PlayerData = m_csPlayer.m_PlayerData;
        Game.PlayerData = m_PlayerData;
    }

    /// <summary>
    /// Clears the UI, re-initializes platform state and resets the existing player in place. The
    /// back-reference and both data references are set again in case ResetData replaced the data
    /// object.
    /// </summary>
    public void ClearPlayerData()
    {
        UI.Clear();

        PlatformManager.Initialize();

        m_csPlayer.ResetData();
        m_csPlayer.m_PlayerData.m_csStart = this;
        m_PlayerData = m_csPlayer.m_PlayerData;
        Game.PlayerData = m_PlayerData;
    }

    /// <summary>
    /// Opens a new server connection. Any existing connection is closed and dropped first, and the
    /// player's packet encoder is reset before the new socket exists, so no encoder state carries
    /// over. Connection success or failure is reported to onConnect within
    /// config.connect_timeout_ms.
    /// </summary>
    public void Connect2GameServer(cs_network.ConnectCallback onConnect)
    {
        if (m_network != null)
        {
            Debuger.Log("cs_start Connect2GameServer, Game.CSStart.m_network.Stop");
            m_network.Close();
            m_network = null;
        }

		// m_csPlayer must already exist here, from InitPlayer, or this call fails before any
		// connection is attempted.
		m_csPlayer.ResetPacketEncoder();

		m_network = new cs_network();
        m_network.ConnectTo(m_serverIp, m_serverPort, config.connect_timeout_ms, onConnect);
    }

    /// <summary>
    /// Restores normal time scale, drops the player objects, resets battle info and clears the UI.
    /// Handlers touch m_PlayerData, so InitPlayer has to run again before packets are dispatched.
    /// </summary>
    public void Init()
    {
        Time.timeScale = 1.0f;

        m_csPlayer = null;
        m_PlayerData = null;

        BattleDataInfo.Init();

        UI.Clear();
    }

    /// <summary>
    /// Unity quit hook. It closes the connection if one is open and ends the analytics session.
    /// </summary>
    public void OnApplicationQuit()
    {
        if (m_network != null)
        {
            Debuger.Log("cs_start OnApplicationQuit, Game.CSStart.m_network.Stop");
            m_network.Close();
            m_network = null;
        }

        DataEyeSDK.accountLogout();
        DataEyeSDK.agentOnApplicationQuit();
    }
    #endregion

    /// <summary>
    /// Handler signature stored in pOnEvent. Each handler receives the base packet, casts it to the
    /// concrete type for its id, and returns a code that OnEvent passes back.
    /// </summary>
    private delegate ZM_ERRORCODE FNOnEvent(cs_packet_event_base EventBase);
}
