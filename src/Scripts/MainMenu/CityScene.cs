/*
 * Runs the main city scene. Start reads the shared player data, spawns NPCs at their named points,
 * and measures the scene borders and how much ground the camera sees. Each Update turns mouse
 * clicks into walk targets or NPC visits. It then rebuilds, moves, clamps or removes each role in
 * the shared role list, keeps the camera on role 0 inside the borders, and advances the NPCs.
 * Reaching an NPC calls ShowNpcPanel, which may call LookAtNpc; that freezes the city until the
 * LeaveNPC event calls LeaveNpc. RoleUpdate creates role models under caps on shown roles and
 * distinct dresses, and End tears down what the scene spawned.
 */
using UnityEngine;
using System.Collections;

public class js_main_city : MonoBehaviourEx
{
	/// <summary>
	/// Published to LevelData in Awake and hidden at the start of Start.
	/// </summary>
	public GameObject	m_kInstanceMap;
	public GameObject	mCharacterCamera;
	public Transform	mRoleRespawnPoint;
	public float		m_fRoleSpeed = 5.0f;
	public float		m_fHorseSpeed = 8.0f;
	/// <summary>
	/// Z distance between the camera and the role it follows; LateUpdate2 also uses it to shift the
	/// z border limits.
	/// </summary>
	public float		m_fCameraOffsetZ = -14.3f;
	/// <summary>
	/// m_NpcZ, m_NpcY and m_NpcFieldOfView place the close-up camera for NPCs that have no
	/// "role-camera" child.
	/// </summary>
	public float		m_NpcZ = 14.3f;
	public float		m_NpcY = 2.0f;
	public float		m_NpcFieldOfView = 6.0f;
	/// <summary>
	/// While true, Update only steps the talking NPC, and clicks and role movement stop.
	/// </summary>
	public bool			m_blLookAtNpc = false;

	/// <summary>
	/// Starts true so Update idles until Start finds the "dataaccess" object; End sets it back to
	/// true.
	/// </summary>
	public bool         m_blEnd = true;
    /// <summary>
    /// Recomputed every frame; true only while PanelStack has no current node.
    /// </summary>
    public bool         m_blAudio = true;

	private cs_start				m_csStart;
	/// <summary>
	/// The same list object as the player data's m_OtherRoleArray. Index 0 is the local player: the
	/// camera follows it, it skips the display caps, and its destination is not overwritten from
	/// the list.
	/// </summary>
	private ArrayList				m_OtherRoleArray;
    /// <summary>
    /// Filled in Start from 30 named scene objects; a role with no model spawns at a random one.
    /// </summary>
    private GameObject[]            m_pBornPoint = new GameObject[30];
    private GameObject              m_BornPoint = null;
	/// <summary>
	/// Starts empty so the NPC loops in Update and End are harmless before Start fills it.
	/// </summary>
	private npc_inst[]				m_pNpcList = new npc_inst[0];
	private ArrayList				m_TaskArray;
	private js_main_city_role		m_MainCityRole;
	/// <summary>
	/// These defaults are replaced in Start by the two border markers; "Top" holds the smaller z
	/// and "Bottom" the larger.
	/// </summary>
	private float					m_fBorderLeft = -32.0f;
	private float					m_fBorderRight = 32.0f;
	private float					m_fBorderTop = -32.0f;
	private float					m_fBorderBottom = 32.0f;

	/// <summary>
	/// Set from the button-down state each Update, and set by ClickTask before GotoNpc so that a
	/// player already beside the NPC gets the panel at once.
	/// </summary>
	private static bool m_bMouseDown = false;
    private bool m_blGotoNpc = false;
    private GameObject m_DestNpc = null;
    private js_main_city_npc m_jsNpc = null;
    private uint m_DestNpcId = 0;
	/// <summary>
	/// m_CameraPos, m_CameraRotation and m_fieldOfView save the camera state that LeaveNpc
	/// restores.
	/// </summary>
	private Vector3 m_CameraPos;
	private Quaternion m_CameraRotation;
	private Camera m_MainCamera;
	private float m_fieldOfView;
	/// <summary>
	/// m_fCameraWidth and m_fCameraHeight hold half the ground width and depth the camera sees.
	/// Start measures them and LateUpdate2 uses them to keep the view inside the borders.
	/// </summary>
	private float m_fCameraWidth = 8.0f;
    private float m_fCameraHeight = 8.0f;

	/// <summary>
	/// Set when UI.MainUI is missing at Start; Update and End then skip all city logic.
	/// </summary>
	private bool enterEvilLevel;
	/// <summary>
	/// Per-dress-index count of displayed role models. RoleUpdate indexes it with m_i32DressIndex
	/// and m_i32DressIndexOld.
	/// </summary>
	private int[] m_pi32DressNum;
	/// <summary>
	/// Number of dress indexes whose count is above zero; RoleUpdate compares it with maxCityDress.
	/// </summary>
	private int m_i32DisplayDressNum = 0;
	/// <summary>
	/// Total role models counted by RoleUpdate; compared with maxCityPopulation.
	/// </summary>
	private int m_i32DisplayRoleNum = 0;
    private GameObject mCCamera;
    private Camera mUICamera;
    private Camera mPromptCamera;
    private RaycastHit mHit;
    private Ray mRay;

    /// <summary>
    /// Adds up how long the button is held. Every 0.2 s of holding repeats the click, so the role
    /// keeps following the cursor.
    /// </summary>
    private static float m_fClickSpan = 0.0f;
	/// <summary>
	/// One spawned NPC: its table entry, the loaded prefab, the scene instance and its name label.
	/// </summary>
	public class npc_inst
	{
		public cs_npc_base m_csNpcBase = null;
		public GameObject m_Npc = null;
		public GameObject m_NpcInst = null;
		public Transform m_NameTransform = null;
	}

    /// <summary>
    /// Caches the controller of role 0 once its model exists. It returns at once after the first
    /// success, so the cache is filled a single time.
    /// </summary>
    void UpdateMainCityRole()
    {
        if (null != m_MainCityRole)
            return;
        cs_other_role vor = m_OtherRoleArray[0] as cs_other_role;
        if (vor == null)
            return;
        if (null == vor.m_Role)
            return;
        m_MainCityRole = vor.m_Role.GetComponent<js_main_city_role>();
    }

    /// <summary>
    /// Moves a role and reports the move to the server. Nothing happens unless the role is stopped
    /// or the destination differs from the last one sent. Positions are compared in 16.16 fixed
    /// point (times 65536), so repeated clicks on the same spot while walking send nothing.
    /// </summary>
    private void SetDest(js_main_city_role vCityRole, Vector3 vDest)
    {
        UpdateMainCityRole();
        if (null == vCityRole)
            return;
        if (vCityRole.m_State == MOVE_STATE.STOP ||
            m_csStart.m_PlayerData.m_RoleMove.m_i32DstPosX != (int)(vDest.x * 65536.0f) ||
            m_csStart.m_PlayerData.m_RoleMove.m_i32DstPosY != (int)(vDest.y * 65536.0f) ||
            m_csStart.m_PlayerData.m_RoleMove.m_i32DstPosZ != (int)(vDest.z * 65536.0f))
        {
            // The local role starts moving before the packet goes out.
            vCityRole.SetDest(vDest);

            // Horizontal distance only; the height difference is ignored.
            float fDist = Mathf.Sqrt(cCommon.DistanceSquareXZ(vCityRole.m_Transform.position, vDest));

            // Fixed point scaling: x = 1.5 becomes 98304.
            m_csStart.m_PlayerData.m_RoleMove.m_i32SrcPosX = (int)(vCityRole.m_Transform.position.x * 65536.0f);
            m_csStart.m_PlayerData.m_RoleMove.m_i32SrcPosY = (int)(vCityRole.m_Transform.position.y * 65536.0f);
            m_csStart.m_PlayerData.m_RoleMove.m_i32SrcPosZ = (int)(vCityRole.m_Transform.position.z * 65536.0f);

            m_csStart.m_PlayerData.m_RoleMove.m_i32DstPosX = (int)(vDest.x * 65536.0f);
            m_csStart.m_PlayerData.m_RoleMove.m_i32DstPosY = (int)(vDest.y * 65536.0f);
            m_csStart.m_PlayerData.m_RoleMove.m_i32DstPosZ = (int)(vDest.z * 65536.0f);

            // Speed is the direction per unit of XZ distance times m_fRoleSpeed. Walking from
            // (0,0,0) to (3,0,4) gives distance 5 and SpeedX = 3/5*5*65536 = 196608.
            m_csStart.m_PlayerData.m_RoleMove.m_i32SpeedX = (int)((vDest.x - vCityRole.m_Transform.position.x) / fDist * m_fRoleSpeed * 65536.0f);
            m_csStart.m_PlayerData.m_RoleMove.m_i32SpeedY = (int)((vDest.y - vCityRole.m_Transform.position.y) / fDist * m_fRoleSpeed * 65536.0f);
            m_csStart.m_PlayerData.m_RoleMove.m_i32SpeedZ = (int)((vDest.z - vCityRole.m_Transform.position.z) / fDist * m_fRoleSpeed * 65536.0f);

            // The packet is built from the m_RoleMove fields filled above.
            m_csStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_ROLE_MOVE);
        }
    }

    /// <summary>
    /// Starts a walk to an NPC. It records the target NPC and its ID. If role 0 is already within 1
    /// unit (squared XZ distance below 1) of the NPC's born point, it may open the panel at once.
    /// Otherwise it walks there and sets m_blGotoNpc, so Update can detect arrival. An ID missing
    /// from the table changes nothing.
    /// </summary>
    void GotoNpc(uint u32NpcId)
    {
        cs_npc_base CSNpcBase = dbc.m_TableNpc.GetNpcBaseById(u32NpcId);

        if (CSNpcBase == null)
            return;

        GameObject BornPoint = GameObject.Find(CSNpcBase.m_szBornPoint);
        cs_other_role vor = m_OtherRoleArray[0] as cs_other_role;
        for (int i = 0; i < m_pNpcList.Length; ++i)
        {
            if (m_pNpcList[i].m_csNpcBase.m_u32ID == u32NpcId)
            {
                // If no spawned NPC has this ID, m_DestNpc keeps its previous value.
                m_DestNpc = m_pNpcList[i].m_NpcInst;
                break;
            }
        }
        m_DestNpcId = u32NpcId;

        if (cCommon.DistanceSquareXZ(BornPoint.transform.position, vor.m_Role.transform.position) < 1.0f)
        {
            // The panel opens only for a click (m_bMouseDown) or when a walk to an NPC was already
            // under way; the flag is cleared either way.
            if (m_blGotoNpc || m_bMouseDown)
                ShowNpcPanel();
            m_blGotoNpc = false;
            return;
        }

        // The walk targets the born point, while the arrival check in Update measures against the
        // NPC instance's position.
        SetDest(m_MainCityRole, BornPoint.transform.position);
        m_blGotoNpc = true;
    }

    /// <summary>
    /// Handler for the NavigateToNpc event; task IDs not in the player's task list are ignored. An
    /// ALREADY task sends the player to the NPC for its task type, or opens that type's function
    /// panel if there is no NPC. A SUBMIT task sends the player to its completion NPC. SHOW and
    /// COMPLETE do nothing.
    /// </summary>
    void ClickTask(uint u32TaskId)
    {        
        cs_task_base csTaskBase = null;
        int i;
        for (i = 0; i < m_TaskArray.Count; ++i)
        {
            csTaskBase = m_TaskArray[i] as cs_task_base;
            if (csTaskBase.m_u32ID == u32TaskId)
                break;
        }
        // If the loop ran to the end, csTaskBase still holds the last entry, so this check decides
        // whether a match was found.
        if (i >= m_TaskArray.Count)
            return;
        switch (csTaskBase.m_i32State)
        {
            case ZM_TASK_STATE.SHOW:
                break;
            case ZM_TASK_STATE.ALREADY:
                int npcId = (int)dbc.m_Table.GetMainTaskCompleteNpcId(u32TaskId);
                uint nTaskType = dbc.m_Table.GetMainTaskType(u32TaskId);
                npcId = (int)dbc.m_Table.GetTaskTypeNpcId(nTaskType);
                if (npcId != 0)
                {
                    // The request does not come from a world click, so the flag is set to let
                    // GotoNpc open the panel when the player is already there.
                    m_bMouseDown = true;
                    GotoNpc((uint)npcId);
                }
                else
                {
                    int functionId = (int)dbc.m_Table.GetTaskTypeFunctionId(nTaskType);
                    if (functionId != 0)
                        UI.Mission.OpenFunctionPanel(functionId);
                }
                break;
            case ZM_TASK_STATE.SUBMIT:
                npcId = (int)dbc.m_Table.GetMainTaskCompleteNpcId(u32TaskId);
                if (npcId != 0)
                {
                    m_bMouseDown = true;
                    GotoNpc((uint)npcId);
                }
                break;
            case ZM_TASK_STATE.COMPLETE:
                break;
        }
    }

    /// <summary>
    /// Shows or hides a role's model, weapons, horse and name label together; roles without a model
    /// are skipped. On reactivation the role's controller is told through SetActive. The controller
    /// is the one that RoleUpdate adds.
    /// </summary>
    void RoleSetActive(cs_other_role vOtherRole, bool blActive)
    {
        if (vOtherRole.m_Role == null)
            return;
        vOtherRole.m_Role.SetActive(blActive);
        if (vOtherRole.m_RoleWeapon)
            vOtherRole.m_RoleWeapon.SetActive(blActive);
        if (vOtherRole.m_RoleWeapon1)
            vOtherRole.m_RoleWeapon1.SetActive(blActive);
        if (vOtherRole.m_RoleHorseWeapon)
            vOtherRole.m_RoleHorseWeapon.SetActive(blActive);
        if (vOtherRole.m_Horse)
            vOtherRole.m_Horse.SetActive(blActive);

        js_main_city_role jsRole = vOtherRole.m_Role.GetComponent<js_main_city_role>();
        jsRole.m_NameTransform.gameObject.SetActive(blActive);
        if (blActive)
            jsRole.SetActive();
    }

	/// <summary>
	/// Switches to the NPC close-up. It saves the camera for LeaveNpc and places the camera in
	/// front of the NPC along its forward axis. With a "role-camera" child the camera sits 15 out
	/// and 2.5 up and aims 1.2 above that child. Otherwise it uses m_NpcZ and m_NpcY and aims 1
	/// above the NPC. Example: an NPC at the origin facing +z with the default values gives a
	/// camera at (0,2,14.3) looking at (0,1,0). Calling it again before LeaveNpc would save the
	/// close-up as the state to restore.
	/// </summary>
	private void LookAtNpc()
	{
		m_blLookAtNpc = true;
		m_CameraPos = m_MainCamera.transform.position;
		m_CameraRotation = m_MainCamera.transform.rotation;
		m_fieldOfView = m_MainCamera.fieldOfView;
		
		Transform CamRoot = m_DestNpc.transform.FindChild("role-camera");
		Vector3 DesPos;
		if (CamRoot)
		{
			m_MainCamera.transform.position = new Vector3(m_DestNpc.transform.position.x + m_DestNpc.transform.forward.x * 15,
			                                              m_DestNpc.transform.position.y + 2.5f,
			                                              m_DestNpc.transform.position.z + m_DestNpc.transform.forward.z * 15);
			
			DesPos = CamRoot.transform.position;
			DesPos.y += 1.2f;
		}
		else
		{
			m_MainCamera.transform.position = new Vector3(m_DestNpc.transform.position.x + m_DestNpc.transform.forward.x * m_NpcZ,
			                                              m_DestNpc.transform.position.y + m_NpcY,
			                                              m_DestNpc.transform.position.z + m_DestNpc.transform.forward.z * m_NpcZ);
			DesPos = m_DestNpc.transform.position;
			DesPos.y += 1.0f;
		}
		
		m_MainCamera.fieldOfView = m_NpcFieldOfView;
		m_MainCamera.transform.LookAt(DesPos);
		
		// Every role is hidden during the close-up.
		for (int i = 0; i < m_OtherRoleArray.Count; ++i)
		{
			cs_other_role vor = m_OtherRoleArray[i] as cs_other_role;
			RoleSetActive(vor, false);
		}
		
		// The target NPC switches to TALK and keeps its model visible; every other NPC is hidden,
		// and all NPC name labels are hidden.
		for (int i = 0; i < m_pNpcList.Length; ++i)
		{
			if (m_DestNpcId == m_pNpcList[i].m_csNpcBase.m_u32ID)
			{
				m_jsNpc = m_pNpcList[i].m_NpcInst.GetComponent<js_main_city_npc>();
				m_jsNpc.SetState( NPC_STATE.TALK );
				m_pNpcList[i].m_NameTransform.gameObject.SetActive(false);
			}
			else
			{
				m_pNpcList[i].m_NpcInst.SetActive(false);
				m_pNpcList[i].m_NameTransform.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Handler for the LeaveNPC event. It restores the saved camera, shows all roles, NPCs and
	/// labels again, and returns the talking NPC to IDLE.
	/// </summary>
	private void LeaveNpc()
	{
		m_blLookAtNpc = false;
		m_MainCamera.transform.position = m_CameraPos;
		m_MainCamera.transform.rotation = m_CameraRotation;
		m_MainCamera.fieldOfView = m_fieldOfView;

		for (int i = 0; i < m_OtherRoleArray.Count; ++i)
		{
			cs_other_role vor = m_OtherRoleArray[i] as cs_other_role;
			RoleSetActive(vor, true);
		}

		for (int i = 0; i < m_pNpcList.Length; ++i)
		{
			if (m_jsNpc)
				m_jsNpc.SetState( NPC_STATE.IDLE );
			m_pNpcList[i].m_NpcInst.SetActive(true);
			m_pNpcList[i].m_NameTransform.gameObject.SetActive(true);
		}
		m_jsNpc = null;
	}

    /// <summary>
    /// Chooses what to show for m_DestNpcId. It takes the first task whose completion NPC is this
    /// NPC. If that task is in SUBMIT, it shows the close-up with the mission detail. Otherwise an
    /// NPC with a function ID opens that function's panel without a close-up, and any other NPC
    /// gets the close-up and its dialogue.
    /// </summary>
    private void ShowNpcPanel()
    {
        cs_task_base csTaskBase = null;
        int i;
        for( i = 0; i < m_TaskArray.Count; ++i )
        {
            csTaskBase = m_TaskArray[i] as cs_task_base;
            int completeNpc = (int)dbc.m_Table.GetMainTaskCompleteNpcId(csTaskBase.m_u32ID);
            if (completeNpc == m_DestNpcId)
                break;
        }

        // Checking i is needed because, when nothing matched, csTaskBase holds the last task in
        // the list.
        if (i < m_TaskArray.Count &&
            csTaskBase.m_i32State == ZM_TASK_STATE.SUBMIT )
        {
            LookAtNpc();
            UI.Mission.ShowMissionDetail(csTaskBase.m_u32ID);
            return ;
        }
        cs_npc_base CSNpcBase = dbc.m_TableNpc.GetNpcBaseById(m_DestNpcId);
        if (CSNpcBase.m_u32FunctionID != 0)
        {
            UI.Mission.OpenFunctionPanel((int)CSNpcBase.m_u32FunctionID);
        }
        else
        {
            LookAtNpc();
            UI.Mission.ShowNPCDialogue(m_DestNpcId);
        }
    }

	/// <summary>
	/// Publishes the scene's objects to LevelData and creates the city UI from the UI bundle. The
	/// instance is renamed "UIRoot" because Start finds its camera by the path "UIRoot/UICamera",
	/// so this must run before Start.
	/// </summary>
	void Awake()
	{
		LevelData.CityInstanceMap = m_kInstanceMap;
		LevelData.CityCharacterCameraObj = mCharacterCamera;
		LevelData.CityRoleRespawnPoint = mRoleRespawnPoint;
		LevelData.CityMainCamera = gameObject;

        GameObject UIPrefab = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Main/", "CityUIRoot")) as GameObject;
        UIPrefab.name = "UIRoot";
        UIPrefab.transform.localPosition = new Vector3(0, 500);
    }

    /// <summary>
    /// Sets up the city. Without a "dataaccess" object it returns early, leaving m_blEnd true so
    /// Update stays idle. Without UI.MainUI it sets enterEvilLevel and stops. Otherwise it
    /// registers the event handlers, collects the born points, spawns the NPCs, reads the borders,
    /// measures the camera's view and sizes the dress counters.
    /// </summary>
    private void Start()
    {
        m_kInstanceMap.SetActive(false);

        // These camera lookups run before the "dataaccess" check, so they happen even when the
        // scene then stays idle.
        mUICamera = GameObject.Find("UIRoot/UICamera").GetComponent<Camera>();
        mPromptCamera = UI.PromptUI.GetComponent<Camera>();
        mCCamera = GameObject.Find("CCamera");

        GameObject kDataAccess = GameObject.Find("dataaccess");
        if (kDataAccess == null)
            return;
        m_blEnd = false;

        m_MainCamera = Camera.main;
        m_csStart = kDataAccess.GetComponent<cs_start>();
        m_OtherRoleArray = m_csStart.m_PlayerData.m_OtherRoleArray;
        m_TaskArray = m_csStart.m_PlayerData.m_TaskArray;
        m_csStart.GcCollect();
        if (null != UI.MainUI)
        {
            RegisterEvent<uint>(GameEvent.NavigateToNpc, ClickTask);
            RegisterEvent(GameEvent.LeaveNPC, LeaveNpc);
            enterEvilLevel = false;
        }
        else
        {
            enterEvilLevel = true;
            return;
        }
        // The first born point also supplies the rotation for every role model that RoleUpdate
        // creates.
        m_BornPoint = GameObject.Find("point_zhu_1");

        // Names with suffix 1 to 30 fill slots 0 to 29; a name that isn't found leaves null in its
        // slot.
        for (int i = 1; i <= 30; ++i)
            m_pBornPoint[i - 1] = GameObject.Find("point_zhu_" + i);

        // Before any role exists, the camera starts over the first born point with the usual z
        // offset.
        m_MainCamera.transform.position = new Vector3(m_BornPoint.transform.position.x, m_MainCamera.transform.position.y, m_BornPoint.transform.position.z + m_fCameraOffsetZ);
        //加载、创建NPC
        if (m_csStart.m_PlayerData.m_NpcList != null)
        {
            // One npc_inst per NPC ID. Each NPC is loaded from the role bundle, placed at its
            // table born point under "MainCity_City" and named after its table entry. It gets a
            // label when NameUI exists, and a js_main_city_npc is added if the prefab lacks one
            // before Init.
            int Num1 = m_csStart.m_PlayerData.m_NpcList.m_pu32NpcID.Length;
            m_pNpcList = new npc_inst[Num1];
            for (int i = 0; i < Num1; ++i)
            {
                m_pNpcList[i] = new npc_inst();
                m_pNpcList[i].m_csNpcBase = dbc.m_TableNpc.GetNpcBaseById(m_csStart.m_PlayerData.m_NpcList.m_pu32NpcID[i]);
                m_pNpcList[i].m_Npc = csCommon.LoadObject(cs_asset_bundle.m_RoleBundle, "prefabs/char/common/npc/", m_pNpcList[i].m_csNpcBase.m_szPrefabName) as GameObject;
                GameObject BornPoint = GameObject.Find(m_pNpcList[i].m_csNpcBase.m_szBornPoint);
                m_pNpcList[i].m_NpcInst = (Instantiate(m_pNpcList[i].m_Npc, BornPoint.transform.position, BornPoint.transform.rotation) as GameObject);
                m_pNpcList[i].m_NpcInst.transform.parent = GameObject.Find("MainCity_City").transform;
                m_pNpcList[i].m_NpcInst.name = m_pNpcList[i].m_csNpcBase.m_szName;
                if (null != UI.NameUI)
                    m_pNpcList[i].m_NameTransform = UI.NameUI.CreatePlayerName(new cs_player_name_info(m_pNpcList[i].m_NpcInst.name, true));

                js_main_city_npc jsNpc = m_pNpcList[i].m_NpcInst.GetComponent<js_main_city_npc>();
                if (jsNpc == null)
                    jsNpc = m_pNpcList[i].m_NpcInst.AddComponent<js_main_city_npc>();
                jsNpc.Init();
            }
        }

	    GameObject B1 = GameObject.Find("point_bianjie_zuo_1");
	    GameObject B2 = GameObject.Find("point_bianjie_you_1");
	    // The two markers may be in either order, so each axis is sorted: markers at x = 40 and x
	    // = -40 give Left -40 and Right 40.
	    if (B1.transform.position.x < B2.transform.position.x)
	    {
		    m_fBorderLeft = B1.transform.position.x;
		    m_fBorderRight = B2.transform.position.x;
	    }
	    else
	    {
		    m_fBorderLeft = B2.transform.position.x;
		    m_fBorderRight = B1.transform.position.x;
	    }
        if (B1.transform.position.z < B2.transform.position.z)
        {
            m_fBorderTop = B1.transform.position.z;
            m_fBorderBottom = B2.transform.position.z;
        }
        else
        {
            m_fBorderTop = B2.transform.position.z;
            m_fBorderBottom = B1.transform.position.z;
        }
	    RaycastHit rayhit;
        // Rays through the bottom-left and top-right screen corners find the ground the camera
        // sees. Hits at x -10 and 14 give width (14+10-2)/2 = 11; hits at z 5 and 25 give height
        // 10. If the first ray misses, the default 8 is used as its coordinate.
        Ray kRay = m_MainCamera.ScreenPointToRay(new Vector3(0.0f, 0.0f, 0.0f));
        if (Physics.Raycast(kRay,out rayhit))
        {
            m_fCameraWidth = rayhit.point.x;
            m_fCameraHeight = rayhit.point.z;
        }
        kRay = m_MainCamera.ScreenPointToRay(new Vector3(Screen.width, Screen.height, 0.0f));
        if (Physics.Raycast(kRay, out rayhit))
        {
            m_fCameraWidth = (rayhit.point.x - m_fCameraWidth - 2.0f)/2.0f;
            m_fCameraHeight = (rayhit.point.z - m_fCameraHeight)/2.0f;
        }
	    // Sized from the fashion table count so that dress indexes can be used directly as slots.
	    m_pi32DressNum = new int[(dbc.m_Table.m_csTableFashion.m_i32Num + 1) * 3];
		// Runs one frame at once so role 0's model is created before the first rendered frame.
		Update ();
    }

    /// <summary>
    /// Each frame: the idle checks, then mouse input, then every role (rebuild, destination,
    /// removal, movement, camera), then the NPC labels and NPC steps.
    /// </summary>
    private void Update()
    {
        if (enterEvilLevel)
            return;
        if (m_blLookAtNpc || m_blEnd)
        {
            if (m_blLookAtNpc && m_jsNpc)
                m_jsNpc.StepProcess();
			return;
        }
        // A press clicks at once; a held button repeats the click every 0.2 s. If a click opened
        // the close-up, the frame stops there.
        m_bMouseDown = Input.GetMouseButtonDown(0);
		if( m_bMouseDown )
        {
			OnClick(0,1);
			if( m_blLookAtNpc )
				return;
		}
		else if( Input.GetMouseButton(0))
        {
			m_fClickSpan += Time.deltaTime;
			if( m_fClickSpan > 0.2f)
            {
				m_fClickSpan = 0.0f;
				OnClick(0,1);
				if( m_blLookAtNpc )
					return;
			}
		}

        //控制人物和声音的暂停
        m_blAudio = (null == PanelStack.Instance.GetCurrentNode());
        if (m_OtherRoleArray != null)
        {
            for (int i = 0; i < m_OtherRoleArray.Count; ++i)
            {
                bool blAudio;
                bool blAlwaysCreate;
                // Role 0 may play audio and skips the display caps; other roles are silent and
                // subject to the caps in RoleUpdate.
                if (i == 0)
                {
                    blAudio = true;
                    blAlwaysCreate = true;
                }
                else
                {
                    blAudio = false;
                    blAlwaysCreate = false;
                }
                blAudio &= m_blAudio;
                cs_other_role vor = m_OtherRoleArray[i] as cs_other_role;
                // A role with no model, new or earlier refused by the caps, gets a random born
                // point as its position and destination and is tried again. RoleUpdate may refuse
                // it again, leaving m_Role null until a later frame.
                if (vor.m_Role == null)
                {
                    int index = csCommon.m_csRandom.GetRandom(m_pBornPoint.Length);
                    Vector3 pos3 = m_pBornPoint[index].transform.position;
                    vor.m_fDstPosX = pos3.x;
                    vor.m_fDstPosY = pos3.y;
                    vor.m_fDstPosZ = pos3.z;
                    RoleUpdate(vor, pos3, true, blAudio, blAlwaysCreate);
                    continue;
                }
                js_main_city_role jsRole = vor.m_Role.GetComponent<js_main_city_role>();
                // The appearance changed, so the model is rebuilt where it stands. If RoleUpdate
                // refused it, m_Role is null and the role is skipped this frame.
                if (vor.m_blCharUpdated)
                {
                    Vector3 pos = vor.m_Role.transform.position;
                    if (vor.m_szHorseSkinName != null && vor.m_szHorseSkinName != string.Empty && vor.m_Horse == null)
                    {
                        RoleUpdate(vor, pos, true, blAudio, blAlwaysCreate);
                    }
                    else
                    {
                        RoleUpdate(vor, pos, true, blAudio, blAlwaysCreate);
                    }
                    if (vor.m_Role == null)
                        continue;
                    jsRole = vor.m_Role.GetComponent<js_main_city_role>();
                    vor.m_blCharUpdated = false;
                }
                jsRole.m_blAudio = blAudio;
                // Other roles walk to destinations written into their list entry; role 0 moves
                // only through SetDest.
                if (i != 0 && vor.m_blDstUpdated)
                {
                    Vector3 tPos;
                    tPos.x = vor.m_fDstPosX;
                    tPos.y = vor.m_fDstPosY;
                    tPos.z = vor.m_fDstPosZ;
                    jsRole.SetDest(tPos);
                    vor.m_blDstUpdated = false;
                }
                // Removal destroys the label, model, horse and shadow, then drops the entry. The
                // --i makes the loop revisit this index, which now holds the next role.
                if (vor.m_blDestroy)
                {
                    if (jsRole.m_NameTransform != null)
                    {
                        DestroyImmediate(jsRole.m_NameTransform.gameObject);
                        jsRole.m_NameTransform = null;
                    }
                    jsRole = null;
                    if (vor.m_Role != null)
                    {
                        DestroyImmediate(vor.m_Role);
                        vor.m_Role = null;
                    }
                    if (vor.m_Horse != null)
                    {
                        DestroyImmediate(vor.m_Horse);
                        vor.m_Horse = null;
                    }
                    if (null != vor.m_Shadow)
                    {
                        DestroyImmediate(vor.m_Shadow);
                        vor.m_Shadow = null;
                    }
                    vor.m_blDestroy = false;
                    vor = null;
                    m_OtherRoleArray.RemoveAt(i);
                    --i;
                }
                else
                {

                    // Arrival at the NPC: role 0 within 1 unit (squared XZ distance below 1) stops
                    // and the panel opens. If that started the close-up, the rest of the frame is
                    // skipped.
                    if (m_blGotoNpc && i == 0 && cCommon.DistanceSquareXZ(m_DestNpc.transform.position, vor.m_Role.transform.position) < 1.0f)
                    {
                        jsRole.StopMove();
                        m_blGotoNpc = false;
                        ShowNpcPanel();
                        if (m_blLookAtNpc)
                            return;
                    }
                    jsRole.StepProcessMove();
                    // After each movement step the role and its horse are pushed back inside the
                    // border rectangle.
                    BorderClip(vor.m_Role);
                    BorderClip(vor.m_Horse);

                    // The camera follows role 0 after it has moved this frame.
                    if (i == 0)
                        LateUpdate2();
                    jsRole.UpdateNamePosition();
                }
            }
            UpdateMainCityRole();
        }
        // Each NPC's label is placed at the screen point 2 units above the NPC, then the NPC runs
        // its own step.
        for (int i = 0; i < m_pNpcList.Length; ++i)
        {
			if( null != UI.NameUI )
			{
	          	Vector3 wp = m_pNpcList[i].m_NpcInst.transform.position;
	            wp.y += 2.0f;
	           	Vector2 pos = m_MainCamera.WorldToScreenPoint(wp);
	            UI.NameUI.NamePositionUpdate(m_pNpcList[i].m_NameTransform, pos);
			}

            js_main_city_npc jsNpc = m_pNpcList[i].m_NpcInst.GetComponent<js_main_city_npc>();
            jsNpc.StepProcess();
        }
    }

    /// <summary>
    /// Centers the camera on role 0, offset by m_fCameraOffsetZ, then clamps it so the seen ground
    /// stays inside the borders. X stays within Left+width and Right-width; with Left -40 and width
    /// 11, x stays at or above -29. Z also adds the offset and a 1 unit margin: with Top -40,
    /// height 10 and offset -14.3, z stays at or above -45.3.
    /// </summary>
    private void LateUpdate2()
    {
        cs_other_role vor = m_OtherRoleArray[0] as cs_other_role;
        m_MainCamera.transform.position = new Vector3(vor.m_Role.transform.position.x, m_MainCamera.transform.position.y, vor.m_Role.transform.position.z + m_fCameraOffsetZ);
        float fTempX = m_fCameraWidth;
        float fTempZ = m_fCameraOffsetZ;
        if (m_MainCamera.transform.position.x < m_fBorderLeft + fTempX)
        {
            Vector3 pV3 = m_MainCamera.transform.position;
            pV3.x = m_fBorderLeft + fTempX;
            m_MainCamera.transform.position = pV3;
        }
        if (m_MainCamera.transform.position.x > m_fBorderRight - fTempX)
        {
            Vector3 pV3 = m_MainCamera.transform.position;
            pV3.x = m_fBorderRight - fTempX;
            m_MainCamera.transform.position = pV3;
        }

        fTempX = m_fCameraHeight;
        if (m_MainCamera.transform.position.z < m_fBorderTop + fTempX + fTempZ - 1.0f)
        {
            Vector3 pV3 = m_MainCamera.transform.position;
            pV3.z = m_fBorderTop + fTempX + fTempZ - 1.0f;
            m_MainCamera.transform.position = pV3;
        }
        if (m_MainCamera.transform.position.z > m_fBorderBottom - fTempX + fTempZ + 1.0f)
        {
            Vector3 pV3 = m_MainCamera.transform.position;
            pV3.z = m_fBorderBottom - fTempX + fTempZ + 1.0f;
            m_MainCamera.transform.position = pV3;
        }
    }

    /// <summary>
    /// Clamps x and z to the border rectangle separately and leaves y alone. Null is ignored, as
    /// for roles without a horse.
    /// </summary>
    private void BorderClip(GameObject vRole)
    {
        if (vRole == null)
            return;
        if (vRole.transform.position.x < m_fBorderLeft)
        {
            Vector3 ptmp = vRole.transform.position;
            ptmp.x = m_fBorderLeft;
            vRole.transform.position = ptmp;
        }
        if (vRole.transform.position.x > m_fBorderRight)
        {
            Vector3 ptmp = vRole.transform.position;
            ptmp.x = m_fBorderRight;
            vRole.transform.position = ptmp;
        }
        if (vRole.transform.position.z < m_fBorderTop)
        {
            Vector3 ptmp = vRole.transform.position;
            ptmp.z = m_fBorderTop;
            vRole.transform.position = ptmp;
        }
        if (vRole.transform.position.z > m_fBorderBottom)
        {
            Vector3 ptmp = vRole.transform.position;
            ptmp.z = m_fBorderBottom;
            vRole.transform.position = ptmp;
        }
    }

    /// <summary>
    /// Handles a world click. It is ignored if a "CCamera" object existed at Start, or if the scene
    /// is inactive or ended. A hit through the prompt camera or the UI camera takes the click, so
    /// the world does not react under UI. A world hit on a role or ridden horse is ignored, a hit
    /// on an NPC starts GotoNpc, and any other hit becomes the walk destination.
    /// </summary>
    private void OnClick(int fingerIndex, int tapCount)
    {
        if (null != mCCamera)
            return;
        if (!this.gameObject.activeInHierarchy || m_blEnd)
            return;
        // Cleared before the raycasts, so even a click on the UI cancels a walk to an NPC.
        m_blGotoNpc = false;
        mRay = mPromptCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(mRay, out mHit))
            return;
        mRay = mUICamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(mRay, out mHit))
            return;
        if (tapCount < 1)
            return;
        mRay = m_MainCamera.ScreenPointToRay(Input.mousePosition);

        if (!Physics.Raycast(mRay, out mHit))
            return;

        js_role_config csConfig = mHit.collider.gameObject.GetComponent<js_role_config>();
        js_ai_horse csRideHorse = mHit.collider.gameObject.GetComponent<js_ai_horse>();

        if (csConfig || csRideHorse)
            return;

        for (int i = 0; i < m_pNpcList.Length; ++i)
        {
            if (m_pNpcList[i].m_NpcInst == mHit.collider.gameObject)
            {
                GotoNpc(m_pNpcList[i].m_csNpcBase.m_u32ID);
                return;
            }
        }

        SetDest(m_MainCityRole, mHit.point);
    }

    /// <summary>
    /// Rebuilds a role's visuals. It destroys any existing model, label, weapons and horse, and
    /// releases the role's old dress count. Unless vblAlwaysCreate is set, it may stop there
    /// because of the caps. Otherwise it counts the role, loads the career's city model, weapons
    /// and, for riders, the horse. It adds the controller, label, skins and a NavMeshAgent, on the
    /// horse for riders and on the role otherwise.
    /// </summary>
    private void RoleUpdate(cs_other_role vOtherRole, Vector3 vPos, bool vblUpdateSpeed, bool vblAudio, bool vblAlwaysCreate)
    {
        js_main_city_role jsRole = null;
        bool blNewRole = false;
        js_role_config csConfig = null;

        //头顶名称
        if (null != vOtherRole.m_Role)
        {
            if (null == jsRole)
                jsRole = vOtherRole.m_Role.GetComponent<js_main_city_role>();
            if (null != jsRole && null != jsRole.m_NameTransform)
            {
                DestroyImmediate(jsRole.m_NameTransform.gameObject);
                jsRole.m_NameTransform = null;
            }
            jsRole = null;
            DestroyImmediate(vOtherRole.m_Role);
            vOtherRole.m_Role = null;
        }
        if (null != vOtherRole.m_RoleWeapon)
        {
            DestroyImmediate(vOtherRole.m_RoleWeapon);
            vOtherRole.m_RoleWeapon = null;
        }
        if (null != vOtherRole.m_RoleWeapon1)
        {
            DestroyImmediate(vOtherRole.m_RoleWeapon1);
            vOtherRole.m_RoleWeapon1 = null;
        }
        if (null != vOtherRole.m_RoleHorseWeapon)
        {
            DestroyImmediate(vOtherRole.m_RoleHorseWeapon);
            vOtherRole.m_RoleHorseWeapon = null;
        }
        if (null != vOtherRole.m_Horse)
        {
            DestroyImmediate(vOtherRole.m_Horse);
            vOtherRole.m_Horse = null;
        }

        if (vOtherRole.m_i32DressIndexOld != -1)
        {
            // A value other than -1 marks a dress slot this role holds. With two roles in dress 5,
            // releasing one leaves the count at 1; releasing the second drops it to 0, and the
            // distinct dress total falls by one.
            --m_pi32DressNum[vOtherRole.m_i32DressIndexOld];
            if (m_pi32DressNum[vOtherRole.m_i32DressIndexOld] == 0)
                --m_i32DisplayDressNum;
            vOtherRole.m_i32DressIndexOld = -1;
            --m_i32DisplayRoleNum;
        }
        if (!vblAlwaysCreate)
        {
            // Only a dress with no shown role is limited by maxCityDress. Dresses already on
            // screen can still add roles until the population cap is reached.
            if (m_pi32DressNum[vOtherRole.m_i32DressIndex] == 0 && m_i32DisplayDressNum >= Game.CSStart.maxCityDress)
            {
                // Postpones the next try by 10 seconds of server time; the third check below
                // refuses until then.
                vOtherRole.m_u32NextUpdateTime = m_csStart.m_PlayerData.GetServerUtc() + 10;
                return;
            }
            else if (m_i32DisplayRoleNum >= Game.CSStart.maxCityPopulation)
            {
                return;
            }
            else if (vOtherRole.m_u32NextUpdateTime >= m_csStart.m_PlayerData.GetServerUtc())
            {
                return;
            }
        }
        // A dress slot going from 0 to 1 adds one distinct dress.
        ++m_pi32DressNum[vOtherRole.m_i32DressIndex];
        if (m_pi32DressNum[vOtherRole.m_i32DressIndex] == 1)
            ++m_i32DisplayDressNum;
        ++m_i32DisplayRoleNum;
        //加载、创建人物模型
        string szPathName;
        // Career 0 loads from the "role1" folders.
        int careeridex = vOtherRole.m_uCareer + 1;
        szPathName = "prefabs/char/city/role" + careeridex + "/";
        vOtherRole.m_Role = csCommon.LoadObject(cs_asset_bundle.m_RoleBundle, szPathName, vOtherRole.m_szDressName + "-city") as GameObject;
        if (vOtherRole.m_Role == null)
            Debuger.LogError("Resources load " + szPathName + vOtherRole.m_szDressName + "-city");
        vOtherRole.m_Role = (Instantiate(vOtherRole.m_Role, vPos, m_BornPoint.transform.rotation) as GameObject);

        GameObject Instance_Map = GameObject.Find("MainCity_City");
        if (Instance_Map == null)
            Debuger.LogError("MainCity_City error! ");
        vOtherRole.m_Role.transform.parent = Instance_Map.transform;
        
        if (vOtherRole.m_Role == null)
            Debuger.LogError(szPathName + vOtherRole.m_szDressName);
        //加载、创建武器
        szPathName = "prefabs/char/common/role" + careeridex + "/";
        // Each weapon prefab is optional; it is instantiated only if the bundle returned one.
        vOtherRole.m_RoleWeapon = ( csCommon.LoadObject(cs_asset_bundle.m_WeaponBundle, szPathName, vOtherRole.m_szWeaponName) as GameObject);
	    if ( vOtherRole.m_RoleWeapon )
       	     vOtherRole.m_RoleWeapon = (Instantiate(vOtherRole.m_RoleWeapon, vPos, m_BornPoint.transform.rotation) as GameObject);

        vOtherRole.m_RoleWeapon1 = (csCommon.LoadObject(cs_asset_bundle.m_WeaponBundle, szPathName, vOtherRole.m_szWeaponName + "_1") as GameObject);
		if ( vOtherRole.m_RoleWeapon1 )
	        vOtherRole.m_RoleWeapon1 = (Instantiate(vOtherRole.m_RoleWeapon1, vPos, m_BornPoint.transform.rotation) as GameObject);

        // Riders also get a holy weapon prefab chosen by m_uiHorseWeaponID.
        if (!string.IsNullOrEmpty(vOtherRole.m_szHorseSkinName))//坐骑武器
        {
            vOtherRole.m_RoleHorseWeapon = (csCommon.LoadObject(cs_asset_bundle.m_WeaponBundle, "prefabs/char/common/horse_weapon/", dbc.m_Table.GetHolyWeaponPrefabName(vOtherRole.m_uiHorseWeaponID)) as GameObject);
	        if (null != vOtherRole.m_RoleHorseWeapon )
	            vOtherRole.m_RoleHorseWeapon = (Instantiate(vOtherRole.m_RoleHorseWeapon, vPos, m_BornPoint.transform.rotation) as GameObject);
        }

        cCommon.CombRole(vOtherRole.m_Role, vOtherRole.m_RoleWeapon, vOtherRole.m_RoleWeapon1, vOtherRole.m_RoleHorseWeapon, null);

        //设置人物姓名
        vOtherRole.m_Role.name = vOtherRole.m_szRoleName;
        //增加角色控制
        jsRole = vOtherRole.m_Role.AddComponent<js_main_city_role>();
        if (jsRole.m_NameTransform == null && null != UI.NameUI)
            jsRole.m_NameTransform = UI.NameUI.CreatePlayerName(new cs_player_name_info(vOtherRole.m_Role.name, vOtherRole.m_szGuildName, vOtherRole.m_u16GuildRank, vOtherRole.m_i16GuildMemRank));

        jsRole.Init(m_fRoleSpeed, m_fHorseSpeed, vblAudio);
        blNewRole = true;
        //更新衣服、部件皮肤
        cCommon.SetRoleDressSkin(vOtherRole.m_szDressName, vOtherRole.m_Role);
        cCommon.SetRoleWeaponSkin(vOtherRole.m_szWeaponName, vOtherRole.m_Role);
        cCommon.SetRoleHorseWeaponSkin( 100 , vOtherRole.m_Role);
        if (!string.IsNullOrEmpty(vOtherRole.m_szHorseSkinName))//骑乘
        {
            if(csConfig == null)
            {
                csConfig = vOtherRole.m_Role.GetComponent<js_role_config>();
            }
            // The horse was destroyed above, so m_Horse is null here and a fresh horse is created
            // and parented under the city map.
            blNewRole = false;
            if (vOtherRole.m_Horse == null)
            {
                vOtherRole.m_Horse = csCommon.LoadObject(cs_asset_bundle.m_HorseBundle, "prefabs/char/city/horse/", vOtherRole.m_szHorseSkinName + "-city") as GameObject;
                if (vOtherRole.m_Horse == null)
                    Debuger.LogError("Resources load " + vOtherRole.m_szHorseSkinName + "-city");
                vOtherRole.m_Horse = (Instantiate(vOtherRole.m_Horse, vOtherRole.m_Role.transform.position, vOtherRole.m_Role.transform.rotation) as GameObject);
                vOtherRole.m_Horse.name = vOtherRole.m_szRoleName + "_Horse";
		        vOtherRole.m_Horse.transform.parent = Instance_Map.transform;

                blNewRole = true;
            }
            cCommon.SetHorseSkin(vOtherRole.m_szHorseSkinName, vOtherRole.m_Horse);
            jsRole.SetHorse(vOtherRole.m_Horse);
            if (blNewRole)
            {
                // A freshly created horse carries the NavMeshAgent, so navigation moves the horse.
                jsRole.m_NavMeshAgent = vOtherRole.m_Horse.AddComponent<NavMeshAgent>();
            }
            // Riders always get their speed refreshed.
            vblUpdateSpeed = true;
        }
        else
        {
            if (blNewRole)
            {
                jsRole.m_NavMeshAgent = vOtherRole.m_Role.AddComponent<NavMeshAgent>();
            }
        }
        if (vblUpdateSpeed)
            jsRole.UpdateSpeed();
    }

    /// <summary>
    /// Sets m_blEnd so Update and OnClick stop working. It then destroys, through GameUITool, the
    /// role objects, shadows and horses from the role list and every spawned NPC with its label. In
    /// the enterEvilLevel case nothing was spawned, and it returns after setting the flag.
    /// </summary>
    public void End()
    {
        m_blEnd = true;
        if (enterEvilLevel)
            return;
        for (int i = 0; i < m_OtherRoleArray.Count; ++i)
        {
            cs_other_role vor = m_OtherRoleArray[i] as cs_other_role;
            if (vor == null)
                continue;
            if (vor.m_Role == null)
                continue;
            
            js_main_city_role jsRole = vor.m_Role.GetComponent<js_main_city_role>();
            if (null != jsRole.m_NameTransform)
            {
                GameUITool.Destroy(jsRole.m_NameTransform.gameObject);
                GameUITool.Destroy(vor.m_Role);
            }

            if (null != vor.m_Shadow)
            {
                GameUITool.Destroy(vor.m_Shadow);
            }

            GameUITool.Destroy(vor.m_Shadow);
            GameUITool.Destroy(vor.m_Horse);
        }

        for (int i = 0; i < m_pNpcList.Length; ++i)
        {
            if (null != m_pNpcList[i].m_NameTransform)
                GameUITool.Destroy(m_pNpcList[i].m_NameTransform.gameObject);
            GameUITool.Destroy(m_pNpcList[i].m_NpcInst);
        }
    }
}
