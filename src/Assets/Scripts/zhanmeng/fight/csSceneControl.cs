/*
 * Runs one battle scene on a fixed clock of 30 logic steps per second. Init sends most modes to
 * SceneControlInit, which copies tuning from the scene component, builds effect and orb pools,
 * reads the fight data and spawns roles, enemy roles and chests. On each rendered frame
 * UpdateProcess replays any buffered multiplayer stream and turns mouse gestures into role
 * actions, or into command packets when networked. It then advances StepProcess, which queues and
 * creates monster waves, steps every actor list, moves the dead between lists, drops soul orbs and
 * decides victory or defeat. LateUpdate2 follows the chosen role with the camera, and End releases
 * everything.
 */
using System.Collections;
using UnityEngine;
using System;


/// <summary>
/// A plain class rather than a component. The js_scene_control passed to Init supplies its tuning
/// values and its Invoke timers. m_Frames, the live and dead actor lists and the cs_Int32 counters
/// below are shared by every step method, so they must only change in the order StepProcess keeps.
/// </summary>
public class csSceneControl {
    
        public float m_fGlobalTimeScale = 1;
        /// <summary>
        /// HunProcess passes m_HunRotationSpeed * 360 to cCommon.RotationToPoint, so the default 2
        /// becomes 720.
        /// </summary>
        public float m_HunRotationSpeed = 2;
        /// <summary>
        /// HunProcess moves an orb m_HunMoveSpeed / 30 units per step. The default 4 gives about
        /// 0.133 units per step, or 4 units per second at 30 steps per second.
        /// </summary>
        public float m_HunMoveSpeed = 4;
       
        /// <summary>
        /// Live enemy counter. MonsterCreate (enemy side) and CreateEnemyRole raise it, and it
        /// drops when a dead monster leaves m_pMonsterArray. CheckCheat flags modified data when it
        /// differs from m_pMonsterArray.Count, so any other add to or remove from that list must
        /// adjust it too.
        /// </summary>
        private cs_Int32 m_SafeDataMonsterCount = new cs_Int32();
        /// <summary>
        /// Resume index inside the current friendly-team wave's config list. It is saved after each
        /// Born call so the next step continues from there.
        /// </summary>
        private cs_Int32 m_SafeDataTeamConfigNum = new cs_Int32();
        /// <summary>
        /// Number of friendly-team waves finished; it indexes m_pcsFightTeamBorn.
        /// </summary>
        private cs_Int32 m_SafeDataTeamBornNum = new cs_Int32();
        /// <summary>
        /// Number of enemy waves finished. It indexes m_pcsFightMonsterBorn and feeds IsVictory,
        /// the wave tips and the wave number reported to the server.
        /// </summary>
        private cs_Int32 m_SafeDataMonsterBornNum = new cs_Int32();
        /// <summary>
        /// Resume index within the current enemy wave's config list, as returned by Born.
        /// </summary>
        private cs_Int32 m_SafeDataMonsterConfigNum = new cs_Int32();
        /// <summary>
        /// Bosses expected this fight. InitMonster counts enemy configs of types 2, 3 and 4 across
        /// all waves. SceneControlInit then replaces the count with the number of enemy roles when
        /// any exist. A value of zero makes IsVictory wait for every wave to be cleared instead.
        /// </summary>
        public cs_Int32 m_SafeDataBossTotalNum = new cs_Int32();
        /// <summary>
        /// Raised when an enemy of type 2, 3 or 6 dies in StepProcess. The fight is won once it
        /// reaches a nonzero m_SafeDataBossTotalNum.
        /// </summary>
        private cs_Int32 m_SafeDataBossDeadNum = new cs_Int32();
        /// <summary>
        /// Bosses spawned so far. StepProcess subtracts the dead count, so bosses still alive do
        /// not hold back the next wave.
        /// </summary>
        private cs_Int32 m_SafeDataBossNum = new cs_Int32();
        /// <summary>
        /// Checksum of the fight data taken at the end of setup; CheckCheat recomputes it and
        /// compares.
        /// </summary>
        public cs_Int32 m_SafeDataCheckSum = new cs_Int32();
        /// <summary>
        /// Any nonzero value makes CheckCheat set the hook flag in the fight result.
        /// </summary>
        public cs_Int32 m_SafeDataHookFlag = new cs_Int32();
        /// <summary>
        /// Any nonzero value makes CheckCheat set the modified-data flag.
        /// </summary>
        public cs_Int32 m_SafeDataModifyFlag = new cs_Int32();
        /// <summary>
        /// CheckCheat writes the current frame here and reads it straight back. UpdateFightResult
        /// compares it with m_Frames as well.
        /// </summary>
        public cs_Int32 m_SafeDataLastCheckFrames = new cs_Int32();
        
        /// <summary>
        /// Height at which soul orbs fly and at which their target's position is measured. This
        /// keeps the pickup distance in HunProcess on one level plane.
        /// </summary>
        private float m_fHunPosY = 1.5F;
        /// <summary>
        /// Length of one logic step. UpdateProcess advances m_fStartTime by this amount for each
        /// StepProcess call.
        /// </summary>
        private float m_fSecondsPerFrame = 1.0f / 30;

        /// <summary>
        /// Arena limits, on X for left and right and on Z for top and bottom. With fight data,
        /// SceneControlInit replaces these defaults with the two corner markers, ordered so that
        /// left &lt; right and top &lt; bottom. BorderClip and LateUpdate2 clamp against them.
        /// </summary>
        private float m_fBorderLeft = -32;
        private float m_fBorderRight = 32;
        private float m_fBorderTop = -32;
        private float m_fBorderBottom = 32;
        /// <summary>
        /// Half the ground span the camera sees, measured in SceneControlInit by raycasting two
        /// screen corners. LateUpdate2 keeps the camera at least this far inside the borders.
        /// </summary>
        private float m_fCameraWidth = 8;
        private float m_fCameraHeight = 8;

        /// <summary>
        /// Up to two bosses whose portrait has not been shown yet. StepProcess clears a slot once
        /// its boss comes within 60 units of the player.
        /// </summary>
        private js_ai_role[] m_pBossAI = new js_ai_role[2];

        /// <summary>
        /// Enemy prefabs from InitMonster: normal prefabs in the first half, dead variants in the
        /// second.
        /// </summary>
        private GameObject[] m_Monster;
        /// <summary>
        /// Nonzero when monsters are drawn as meshes baked by cs_mesh_braker instead of skinned
        /// prefabs. It is set from cs_start.m_blMesh.
        /// </summary>
        public int m_blMesh;
        GameObject m_BornEffect;
        /// <summary>
        /// Input mode: 0 is normal and 1 lets taps pass through UI. 2 blocks map input and is set
        /// while the revive choice is pending.
        /// </summary>
        public int m_acceptInputMode;
        private bool m_isPaused;

        /// <summary>
        /// Logic step counter. Every timer in this class counts in these steps, 30 per second:
        /// spawn delays, countdowns and revive frames.
        /// </summary>
        private int m_Frames;
        /// <summary>
        /// Due time of the next offline logic step, in Time.timeSinceLevelLoad seconds.
        /// </summary>
        private float m_fStartTime;
        /// <summary>
        /// Counters of rendered updates, used by the FPS display in UpdateProcess.
        /// </summary>
        private int m_Updates;
        private int m_LastUpdates;
        /// <summary>
        /// Monsters spawned by the offline auto-spawner. It is capped at 10 and reset when a boss
        /// dies.
        /// </summary>
        private int m_MonsterNumCreated;
        private cs_gestures m_csGestures;
        public cs_c_battle_operate m_BattleOperate;

        /// <summary>
        /// Maps a hit type from 0 to 9 to one of the ten step arrays copied from the scene
        /// component. Any other index returns null.
        /// </summary>
        public float[] GetHittedMoveStep(int iIndex) {
            float[] pfResult = null;
            switch (iIndex) {
                case 0:
                    pfResult = m_pfHittedMoveStepType1;
                    break;
                case 1:
                    pfResult = m_pfHittedMoveStepType2;
                    break;
                case 2:
                    pfResult = m_pfHittedMoveStepType3;
                    break;
                case 3:
                    pfResult = m_pfHittedMoveStepType4;
                    break;
                case 4:
                    pfResult = m_pfHittedMoveStepType5;
                    break;
                case 5:
                    pfResult = m_pfHittedMoveStepType6;
                    break;
                case 6:
                    pfResult = m_pfHittedMoveStepType7;
                    break;
                case 7:
                    pfResult = m_pfHittedMoveStepType8;
                    break;
                case 8:
                    pfResult = m_pfHittedMoveStepType9;
                    break;
                case 9:
                    pfResult = m_pfHittedMoveStepType10;
                    break;

            }
            return pfResult;
        }

        private void Test() {
            Debuger.Log("Test");
        }

        private void Test2() {
            Debuger.Log("Test2");
        }

        /// <summary>
        /// The guard keeps a repeated Pause from pausing animations twice.
        /// </summary>
        public void Pause() {
            if (!m_isPaused) {
                m_isPaused = true;
                AnimationPause();
            }
        }

        /// <summary>
        /// Setting m_fStartTime to one step before now lets exactly one step run on the next
        /// update. Without it, the catch-up loop in UpdateProcess would try to replay the whole
        /// paused span, three steps per update.
        /// </summary>
        public void Resume() {
            if (m_isPaused) {
                m_isPaused = false;
                AnimationResume();
                m_fStartTime = Time.timeSinceLevelLoad - m_fSecondsPerFrame;
            }
        }

        public bool IsPause() {
            return m_isPaused;
        }

        public void SetAcceptInputMode(int mode) {
            m_acceptInputMode = mode;       
        }

        public void RoleLevelUp() {
            m_jsRoleAI.SetVictoryLevelup();
        }
        
        /// <summary>
        /// Records the end frame. Outside guild fights it then moves each role to its victory
        /// point, turns it to yaw 180 and starts its victory state. LateUpdate2 snaps the camera to
        /// the moved role before the background music stops.
        /// </summary>
        public void RoleWin() {
            int i;
            int[] pi32Result = new int[3];
            pi32Result[0] = 0;
            pi32Result[1] = -1;
            pi32Result[2] = 1;
            m_EndFrame = m_Frames;
            if (!m_blGuildFight) {
                if (m_jsMultiPlayerRoleAI != null) {
                    for (i = 0; i < m_jsMultiPlayerRoleAI.Length; i++) {
                        if (m_jsMultiPlayerRoleAI[i] == null)
                            continue;
                        m_jsMultiPlayerRoleAI[i].m_vTransform.position = m_pVictoryPoint[i].transform.position;
                        m_jsMultiPlayerRoleAI[i].m_vTransform.rotation = Quaternion.Euler(0, 180, 0);
                        m_jsMultiPlayerRoleAI[i].SetVictory();
                    }
                } else {
                    m_jsRoleAI.m_vTransform.position = m_pVictoryPoint[0].transform.position;
                    m_jsRoleAI.m_vTransform.rotation = Quaternion.Euler(0, 180, 0);
                    m_jsRoleAI.SetVictory();
                }              
            }
            pi32Result = null;
            LateUpdate2();
            js_background_audio background = m_MainCamera.GetComponent<js_background_audio>();
            if (background) {
                background.Stop();
            }
        }

        /// <summary>
        /// The loop's i--, i++ leaves i at 0. Each pass therefore steps, uninitialises and removes
        /// the head element until the list is empty. A last StepProcess call, with no chest list,
        /// runs before UnInit.
        /// </summary>
        void DestroyRoleList(ArrayList pRoleArray)
        {
            for (int i = 0; i < pRoleArray.Count; i--, i++)
            {
                js_ai_role someScript = pRoleArray[i] as js_ai_role;
                someScript.StepProcess(m_Frames, m_pRoleArray, m_pMonsterArray, null);
                someScript.UnInit();
                pRoleArray.RemoveAt(i);
            }
        }
        
        private bool m_blLowFps;
        private bool m_blFirstLowHp;
        private float m_fLastUpdateTime;
        
        private js_scene_control mSceneControl;
        
        public void RoleOut() {
            m_jsRoleAI.SetVictoryOut();
        }
        
        /// <summary>
        /// Revive is offered in the listed modes. In GUARD it is offered only while the guarded
        /// target still has HP, and every other mode returns false.
        /// </summary>
        public bool CanRevive() {
            switch (Game.Battle.type) {
                case ZM_FIGHT_DATA_TYPE.NORMAL:
                case ZM_FIGHT_DATA_TYPE.ELITE:
                case ZM_FIGHT_DATA_TYPE.ENDLESS:
                case ZM_FIGHT_DATA_TYPE.FAST:
                case ZM_FIGHT_DATA_TYPE.QIN_GUARD:
                    return true;
                case ZM_FIGHT_DATA_TYPE.GUARD:
                    if (Game.PlayerData.GetFightPanel().m_i32GuardHp > 0) {
                        return true;
                    }
                    break;
            }
            return false;
        }
        
        /// <summary>
        /// Called with the player's choice after a defeat. Resume runs first, so animations and the
        /// step clock restart in either case. Reviving clears the end state, resets the fight
        /// result and combo/hit counters, and resurrects the role with 150 frames of god mode, five
        /// seconds at 30 steps per second. Declining reports result 0.
        /// </summary>
        public void Revive(bool revive) {
            Resume();
            mShowRevive = false;
            if (revive) {
                SetAcceptInputMode(0);
                Game.PlayerData.m_csFightResult.Init();
                m_blRoleDead = false;
                m_blStartEnd = false;
                m_blEnd = false;
                m_EndFrame = 0;
                OpenAudio();
                m_jsRoleAI.m_i32AttackCombNum.Set(0);
                m_jsRoleAI.m_iHitted.Set(0);
                m_jsRoleAI.SetResurrection(1, null);
                m_jsRoleAI.SetGodModFrames(150);
            } else
            {
                UpdateFightResult(0);
            }
            m_BattleUI.Revive(revive);

        }
        
        /// <summary>
        /// Tears the battle down. m_blEnd is set early so that UpdateProcess and StepProcess return
        /// at once from now on. Every actor list is emptied through DestroyRoleList, and each
        /// active orb is handed to m_HunHpStore before both orb stores are uninitialised. Per-role
        /// absorb effects, both born controllers and the mesh brakers are then released.
        /// </summary>
        public void End() {
            mSceneControl = null;
            Time.timeScale = 1;
            m_blEnd = true;
            DestroyRoleList(m_pChestArray);
            DestroyRoleList(m_pChestDeadArray);
            DestroyRoleList(m_pMonsterArray);
            DestroyRoleList(m_pMonsterDeadArray);
            DestroyRoleList(m_pRoleArray);
            DestroyRoleList(m_pRoleDeadArray);
            int i;
            for (i = 0; i < m_pHunEffectArray.Count; i++) {
                m_HunHpStore.Set(m_pHunEffectArray[i]);
            }

            m_HunHpStore.UnInit();
            m_HunMpStore.UnInit();
            m_HunHpStore = null;
            m_HunMpStore = null;

            if (m_jsMultiPlayerRoleAI != null) {
                for (i = 0; i < m_jsMultiPlayerRoleAI.Length; i++) {
                    if (m_jsMultiPlayerRoleAI[i] == null)
                        continue;
                    m_jsMultiPlayerRoleAI[i].m_pHunEffect2Array.UnInit();
                }
            } else {
                m_jsRoleAI.m_pHunEffect2Array.UnInit();
            }
            
            for (i = 0; i < m_pHunEffectStore.Length; i++) {
                m_pHunEffectStore[i].UnInit();
                m_pHunEffectStore[i] = null;
            }
            m_pHunEffectStore = null;
            if (m_cBornControl != null) {
                m_cBornControl.UnInit();
                m_cBornControl = null;
            }
            if (m_cTeamBornControl != null) {
                m_cTeamBornControl.UnInit();
                m_cTeamBornControl = null;
            }
            if (m_MeshBraker != null) {
                for (i = 0; i < m_MeshBraker.Length; i++) {
                    if (m_MeshBraker[i] == null)
                        continue;
                    m_MeshBraker[i].UnInit();
                    m_MeshBraker[i] = null;
                }    
            }
            
            if (m_MeshTeamBraker != null) {
                for (i = 0; i < m_MeshTeamBraker.Length; i++) {
                    if (m_MeshTeamBraker[i] == null)
                        continue;
                    m_MeshTeamBraker[i].UnInit();
                    m_MeshTeamBraker[i] = null;
                }
            }
            
            // When mesh mode is off, the mesh arrays alias the loaded prefab arrays. They are
            // destroyed only when they are separate instances made by MeshBrake, so shared prefabs
            // stay loaded.
            if (m_MeshMonster != null && m_MeshMonster != m_Monster) {
                for (i = 0; i < m_MeshMonster.Length; i++) {
                    if (m_MeshMonster[i] == null)
                        continue;
                    GameUITool.Destroy(m_MeshMonster[i]);
                    m_MeshMonster[i] = null;
                }
            }

            if (m_MeshTeam != null && m_MeshTeam != m_Team)
            {
                for (i = 0; i < m_MeshTeam.Length; i++)
                {
                    if (m_MeshTeam[i] == null)
                        continue;
                    GameUITool.Destroy(m_MeshTeam[i]);
                    m_MeshTeam[i] = null;
                }
            }
            
            if (m_MeshRole != null && m_MeshRole != m_pRole) {
                for (i = 0; i < m_MeshRole.Length; i++) {
                    if (m_MeshRole[i] == null)
                        continue;
                    GameUITool.Destroy(m_MeshRole[i]);
                    m_MeshRole[i] = null;
                }
            }
            
            // Unloads assets left unreferenced by the destroys above, then asks cs_start to
            // collect garbage.
            Resources.UnloadUnusedAssets();
            if (m_csStart) {
                m_csStart.GcCollect();
            }
            m_csStart.m_PlayerData.m_pMultiPlayerData = null;
            m_BattleUI.BattleUIUnInit();
        }
        
        /// <summary>
        /// True when the player's role reports a nonzero QTE state; false while there is no player
        /// role.
        /// </summary>
        public bool CheckQTE() {
            if (m_jsRoleAI == null)
                return false;
            return (0 != m_jsRoleAI.CheckQTE());
        }
        
        ArrayList m_pFindMonstersArray;
        
        /// <summary>
        /// Returns the shared m_pFindMonstersArray, cleared on every call. A caller must copy the
        /// result before calling FindMonsters or FindMonstersDist again. Living monsters whose
        /// transform name compares equal are added as GameObjects.
        /// </summary>
        public ArrayList FindMonsters(string name) {
            m_pFindMonstersArray.Clear();
            for (int i = 0; i < m_pMonsterArray.Count; i++) {
                js_ai_role someScript = m_pMonsterArray[i] as js_ai_role;
                if (string.Compare(name, someScript.m_vTransform.name) != 0)
                    continue;
                m_pFindMonstersArray.Add(someScript.m_vTransform.gameObject);
            }
            return m_pFindMonstersArray;
        }

        /// <summary>
        /// Squares the radius once so it can be compared with the squared XZ distance from the
        /// player. With fDist 3, a monster 2 units away (4) is kept and one 4 units away (16) is
        /// not. It uses the same shared result list as FindMonsters.
        /// </summary>
        public ArrayList FindMonstersDist(float fDist)
        {
            fDist *= fDist;
            m_pFindMonstersArray.Clear();
            for (int i = 0; i < m_pMonsterArray.Count; i++)
            {
                js_ai_role someScript = m_pMonsterArray[i] as js_ai_role;
                if (cCommon.DistanceSquareXZ(m_jsRoleAI.m_vTransform.position, someScript.m_vTransform.position) > fDist)
                    continue;
                m_pFindMonstersArray.Add(someScript.m_vTransform.gameObject);
            }
            return m_pFindMonstersArray;
        }

        /// <summary>
        /// Battle attribute 4 is the current MP and attribute 1 the maximum, as SetSelfRole copies
        /// them to the panel. With a maximum of 200 and percent 25, the role needs at least 50.
        /// </summary>
        public bool ManaPercent(float percent) { 
            if (m_jsRoleAI.m_Char.m_pBattleAttr[4].Get() >= m_jsRoleAI.m_Char.m_pBattleAttr[1].Get() * percent / 100) {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Base attribute 3 is a state code. 9 is the riding state that LateUpdate2 follows with
        /// the horse camera, and 10 is treated as dead throughout this class.
        /// </summary>
        public bool CheckRide() {
            if (m_jsRoleAI.m_Char.m_pBaseAttr[3] == 9)
                return true;
            return false;
        }
        
        /// <summary>
        /// False when no enemy boss is registered.
        /// </summary>
        public bool CheckBossCastSkill() {
            if (m_jsGodAI != null) {
                return m_jsGodAI.m_blCastSkill;
            }
            return false;
        }

        /// <summary>
        /// Bakes each prefab in the first half of vpSkinMeshObj into a mesh object with its own
        /// cs_mesh_braker, at the same index in vpMeshObj and vpMeshBraker. With blRole 0, types 2
        /// and 3 are skipped, so those slots stay null and MonsterCreate falls back to m_Monster
        /// for them. The skinned instance exists only during its own pass.
        /// </summary>
        private void MeshBrake(cs_packet_fight_data csFightData, cs_fight_monster[] pcsFightMonster, 
                         GameObject[] vpSkinMeshObj, GameObject vBornPoint,
                         GameObject[] vpMeshObj, cs_mesh_braker[] vpMeshBraker, int blRole) {
            if (pcsFightMonster == null)
                return;
            Vector3 vec = new Vector3(0, 0, 0);
            GameObject gameObject;
            // The array holds normal prefabs in the first half and dead variants in the second, as
            // InitMonster builds it, so only the first half is walked.
            for (int i = 0; i < vpSkinMeshObj.Length / 2; i++) {
                if (blRole == 0 &&
                    (pcsFightMonster[i].m_u32Type == 2
                        || pcsFightMonster[i].m_u32Type == 3)) {
                    continue;
                }
                gameObject = GameObject.Instantiate(vpSkinMeshObj[i], vec, vBornPoint.transform.rotation) as GameObject;

                cCommon.SetCharSkin(CHAR_SKIN.NORMAL, gameObject);

                js_role_config config = gameObject.GetComponent<js_role_config>();
                vpMeshBraker[i] = new cs_mesh_braker();
                vpMeshObj[i] = GameObject.Instantiate(config.m_Mesh, vec, vBornPoint.transform.rotation) as GameObject;

                GameObject newMesh = vpMeshObj[i].transform.FindChild("mesh").gameObject;
                MeshFilter newMeshFilter = newMesh.AddComponent<MeshFilter>();
                MeshRenderer newMeshRenderer = newMesh.AddComponent<MeshRenderer>();

                SkinnedMeshRenderer skin;
                
                if (blRole == 0) {
                    skin = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
                    newMeshRenderer.sharedMaterials = skin.sharedMaterials;
                    newMeshRenderer.useLightProbes = true;
                    // A dead variant, when present, is instantiated only long enough for the
                    // braker's Init to read it, then destroyed.
                    GameObject cloneDead = null;
                    if (vpSkinMeshObj[vpSkinMeshObj.Length / 2 + i]) {
                        cloneDead = (GameObject)GameObject.Instantiate(vpSkinMeshObj[vpSkinMeshObj.Length / 2 + i], vec,
                            vBornPoint.transform.rotation);
                    }
                    vpMeshBraker[i].Init(gameObject, cloneDead, config.m_pBoneNormalNameList,
                        config.m_pBoneDead1NameList, config.m_pBoneDead2NameList, config.m_pBoneDead3NameList, 
                        config.m_pBoneDead4NameList, newMeshFilter);
                    if (cloneDead) {
                        GameUITool.Destroy(cloneDead);
                    }
                } else {
                    // Roles bake three parts: dress, weapon and horse weapon. They go into the
                    // mesh, mesh_weapon and mesh_horseweapon children, each taking the materials
                    // of the matching skinned child found by the skin names.
                    string[] pWeaponSkin, pDressSkin;
                    if (csFightData != null) {
                        pWeaponSkin = cCommon.GetRoleWeaponSkin(csFightData.m_pcsFightRole[i].m_szWeaponName, gameObject);
                        pDressSkin = cCommon.GetRoleDressSkin(csFightData.m_pcsFightRole[i].m_szDressName, gameObject);
                    } else {
                        pWeaponSkin = cCommon.GetRoleWeaponSkin(gameObject);
                        pDressSkin = cCommon.GetRoleDressSkin(gameObject);
                    }
                    
                    string[] pDressWeaponName = config.m_pBoneWeaponHorse01NameList;
                    skin = gameObject.transform.FindChild(pDressSkin[0]).gameObject.GetComponent<SkinnedMeshRenderer>();
                    newMeshRenderer.sharedMaterials = skin.sharedMaterials;

                    newMesh = vpMeshObj[i].transform.FindChild("mesh_weapon").gameObject;
                    MeshFilter newMeshFilter0 = newMesh.AddComponent<MeshFilter>();
                    newMeshRenderer = newMesh.AddComponent<MeshRenderer>();
                    skin = gameObject.transform.FindChild(pWeaponSkin[0]).gameObject.GetComponent<SkinnedMeshRenderer>();
                    newMeshRenderer.sharedMaterials = skin.sharedMaterials;


                    newMesh = vpMeshObj[i].transform.FindChild("mesh_horseweapon").gameObject;
                    MeshFilter newMeshFilter1 = newMesh.AddComponent<MeshFilter>();
                    newMeshRenderer = newMesh.AddComponent<MeshRenderer>();
                    skin = gameObject.transform.FindChild(pDressWeaponName[0]).gameObject.GetComponent<SkinnedMeshRenderer>();
                    newMeshRenderer.sharedMaterials = skin.sharedMaterials;

                    vpMeshBraker[i].InitRole(gameObject, pDressSkin, newMeshFilter, pWeaponSkin, newMeshFilter0, pDressWeaponName,
                        newMeshFilter1);
                    
                }
                // Born reads js_role_config from the mesh prefab, so the config is copied onto the
                // baked object before the skinned source is destroyed.
                js_role_config copyScript =
                    vpMeshObj[i].AddComponent<js_role_config>();
                config.Copy(copyScript);
                
                // The baked template stays in the scene as an instantiation source, so it is
                // parked 1000 units up, out of view.
                Vector3 tempPosition = vpMeshObj[i].transform.position;
                tempPosition.y = 1000;
                vpMeshObj[i].transform.position = tempPosition;
                GameUITool.Destroy(gameObject);
            }
        }

        /// <summary>
        /// Makes the given role the player's own. A fresh cs_c_battle_operate report replaces the
        /// previous one and starts from the role's current HP, MP and SP. The camera follows the
        /// role's role-camera child, or the role itself when it has none, and keeps the camera's
        /// current height above it as the Y offset. In guild fights the panel is filled here
        /// because roles join late.
        /// </summary>
        private void SetSelfRole(js_ai_role jsRoleAI, cs_fight_role csFightRole) {
            m_jsRoleAI = jsRoleAI;
            m_csStart.m_PlayerData.m_BattleOperate = null;
            m_csStart.m_PlayerData.m_BattleOperate = new cs_c_battle_operate();
            m_BattleOperate = m_csStart.m_PlayerData.m_BattleOperate;
            m_jsRoleAI.m_BattleOperate = m_BattleOperate;
            m_BattleOperate.m_u32RoleCareer = csFightRole.m_uCareer;
            m_BattleOperate.m_HpBase.m_u32Init = (uint)m_jsRoleAI.m_Char.GetHp();
            m_BattleOperate.m_MpBase.m_u32Init = (uint)m_jsRoleAI.m_Char.m_pBattleAttr[4].Get();
            m_BattleOperate.m_SpBase.m_u32Init = (uint)m_jsRoleAI.m_Char.m_pBattleAttr[5].Get();
            m_fieldOfView = m_MainCamera.fieldOfView;
            m_vTransformCamera = m_jsRoleAI.m_vTransform.FindChild("role-camera");
            if (!m_vTransformCamera) {
                m_vTransformCamera = m_jsRoleAI.m_vTransform;
            }
            if (m_vTransformCamera) {
                m_fCameraOffsetX = 0;
                m_fCameraOffsetY = m_MainCamera.transform.position.y - m_vTransformCamera.position.y;
            }
            if (m_blGuildFight && null != m_csStart) {
                cs_fight_panel csFightPanel = m_csStart.m_PlayerData.GetFightPanel();
                if (csFightPanel != null) {
                    cs_Int32[] pBaseAttr = m_jsRoleAI.m_Char.m_pBattleAttr;
                    csFightPanel.m_i32MaxHp = m_jsRoleAI.m_Char.GetMaxHp();
                    csFightPanel.m_i32Hp = m_jsRoleAI.m_Char.GetHp();
                    csFightPanel.m_i32MaxMp = pBaseAttr[1].Get();
                    csFightPanel.m_i32Mp = pBaseAttr[4].Get();
                    csFightPanel.m_i32MaxSp = pBaseAttr[2].Get();
                    csFightPanel.m_i32Sp = pBaseAttr[5].Get();
                    csFightPanel.m_i32AttackCombMin = m_jsRoleAI.m_i32AttackCombNum.Get();
                    csFightPanel.m_i32HittedMax = m_jsRoleAI.m_iHitted.Get();
                    m_BattleUI.MpSpBarInit();
                }
            }
        }

        /// <summary>
        /// Spawns friendly role i32Index at the born point. With cs_start, name and skins come from
        /// the fight data; without it the names are role or friend_N. Index 0 and every multiplayer
        /// role get the manual role AI, and the others get the friend AI. Weapons are attached only
        /// when the prefab arrays cover the index. The HP bar and the player/friend assignment then
        /// depend on whether the fight is networked.
        /// </summary>
        private void CreateRole(int i32Index, GameObject vBornPoint, cs_packet_fight_data csFightData, js_ai_role[] jsMultiPlayerRoleAI) {
            GameObject roleObject;
            js_ai_role vjsRole;
            AI_COMMAND_GENERATOR_ID aiCommandId;
            AI_ID aiId;
            CHAR_STATE_MACHINE_TYPE machineType;
            string szHorseDressName = null;
            if (m_csStart) {
                roleObject = GameObject.Instantiate(m_MeshRole[i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
                roleObject.name = csFightData.m_pcsFightRole[i32Index].m_szName;
                cCommon.SetRoleDressSkin(csFightData.m_pcsFightRole[i32Index].m_szDressName, roleObject);
                cCommon.SetRoleWeaponSkin(csFightData.m_pcsFightRole[i32Index].m_szWeaponName, roleObject);
                szHorseDressName = csFightData.m_pcsFightRole[i32Index].m_szHorseDressName;
            } else {
                roleObject = GameObject.Instantiate(m_MeshRole[i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
                if (i32Index == 0) {
                    roleObject.name = "role";
                } else {
                    roleObject.name = "friend_" + i32Index;
                }
            }
            SkinnedMeshRenderer skin = roleObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skin) {
                skin.receiveShadows = false;
            }
            vjsRole = new js_ai_role();
            if (i32Index == 0 || jsMultiPlayerRoleAI != null) {
                aiCommandId = AI_COMMAND_GENERATOR_ID.ROLE_MANUAL;
                aiId = AI_ID.ROLE_NORMAL;
                machineType = CHAR_STATE_MACHINE_TYPE.ROLE;
            } else {
                aiCommandId = AI_COMMAND_GENERATOR_ID.ROLE_FRIEND;
                aiId = AI_ID.ROLE_FRIEND;
                machineType = CHAR_STATE_MACHINE_TYPE.ROLE_FRIEND;
            }
            vjsRole.Init(roleObject, aiId, machineType, aiCommandId, (uint)i32Index, 0, null, this, 0, szHorseDressName, m_Frames, 0);
            vjsRole.m_i32TeamIndex = 0;
            if (m_pRoleWeapon != null && m_pRoleWeapon.Length > i32Index) {
                GameObject weapon = null;
                GameObject weapon1 = null;
                GameObject horseWeapon = null;
                GameObject fashionWeapon = null;
                weapon = GameObject.Instantiate(m_pRoleWeapon[i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
                // The second half of m_pRoleWeapon holds the optional second weapon. With 3 roles,
                // role 1 reads slot 4.
                if (m_pRoleWeapon[m_pRoleWeapon.Length / 2 + i32Index]) {
                    weapon1 = GameObject.Instantiate(m_pRoleWeapon[m_pRoleWeapon.Length / 2 + i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
                }
                horseWeapon = GameObject.Instantiate(m_pRoleHorseWeapon[i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
                if (m_pRoleFashionWeapon[i32Index]) {
                    fashionWeapon = GameObject.Instantiate(m_pRoleFashionWeapon[i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
                }
                if (null != UI.NameUI) {
                    vjsRole.m_NameTransform = UI.NameUI.CreatePlayerName(new cs_player_name_info(roleObject.name,
                        csFightData.m_pcsFightRole[i32Index].m_szGuildName,
                        csFightData.m_pcsFightRole[i32Index].m_u16GuildRank,
                        csFightData.m_pcsFightRole[i32Index].m_i16GuildMemRank));
                }
                cCommon.CombRole(roleObject, weapon, weapon1, horseWeapon, fashionWeapon);
                vjsRole.m_HorseWeapon = horseWeapon;
                vjsRole.m_FashionWeapon = fashionWeapon;
                vjsRole.m_Weapon = weapon;
                vjsRole.m_Weapon1 = weapon1;
                // Horse and fashion weapons start hidden.
                vjsRole.m_HorseWeapon.SetActive(false);
                if (vjsRole.m_FashionWeapon) {
                    vjsRole.m_FashionWeapon.SetActive(false);
                }
            }
            m_pRoleArray.Add(vjsRole);
            // HP bar choice. In multiplayer the player gets the Hp_lv bar when it is loaded. Other
            // roles get Hp_qing (or Hp_lv without it) when the player is on side 0, and the plain
            // Hp bar when the player is on side 1. Offline, only the friend (index above 0) gets a
            // bar.
            GameObject hpObj = m_MonsterHp;
            if (jsMultiPlayerRoleAI != null) {
                if (roleObject.name == m_csStart.m_PlayerData.m_szRoleName) {
                    SetSelfRole(vjsRole, csFightData.m_pcsFightRole[i32Index]);
                    if (m_MonsterHp) {
                        if (m_TeamHp) {
                            hpObj = m_TeamHp;
                        }
                        vjsRole.SetMonsterHp(GameObject.Instantiate(hpObj, roleObject.transform.position,
                            hpObj.transform.rotation) as GameObject);
                    }
                } else if (m_MonsterHp) {
                    if (m_i32TeamIndex == 0) {
                        if (m_TeamHp) {
                            hpObj = m_TeamHp;
                        }
                        if (m_TeamHp2) {
                            hpObj = m_TeamHp2;
                        }
                    }
                    vjsRole.SetMonsterHp(GameObject.Instantiate(hpObj, roleObject.transform.position,
                        hpObj.transform.rotation) as GameObject);
                }
                // Panel entries use the same player index as jsMultiPlayerRoleAI.
                m_csStart.m_PlayerData.GetFightPanel(i32Index).m_szName = csFightData.m_pcsFightRole[i32Index].m_szName;
                m_csStart.m_PlayerData.GetFightPanel(i32Index).m_i32RoleLevel = csFightData.m_pcsFightRole[i32Index].m_i32RoleLevel;
                jsMultiPlayerRoleAI[i32Index] = vjsRole;
                // Without a role-camera child, the slot falls back to the player's own transform.
                m_vpMultiPlayerTransformCamera[i32Index] = roleObject.transform.FindChild("role-camera");
                if (!m_vpMultiPlayerTransformCamera[i32Index]) {
                    m_vpMultiPlayerTransformCamera[i32Index] = m_jsRoleAI.m_vTransform;
                }
            } else {
                if (i32Index != 0 && m_MonsterHp) {
                    if (m_TeamHp) {
                        hpObj = m_TeamHp;
                    }
                    vjsRole.SetMonsterHp(GameObject.Instantiate(hpObj, roleObject.transform.position,
                        hpObj.transform.rotation) as GameObject);
                }
                if (i32Index == 0) {
                    SetSelfRole(vjsRole, csFightData.m_pcsFightRole[i32Index]);
                    m_csStart.m_PlayerData.GetFightPanel(i32Index).m_szName = csFightData.m_pcsFightRole[i32Index].m_szName;
                    m_csStart.m_PlayerData.GetFightPanel(i32Index).m_i32RoleLevel = csFightData.m_pcsFightRole[i32Index].m_i32RoleLevel;
                } else {
                    m_jsFriendAI = vjsRole;
                }
            }
        }

        /// <summary>
        /// Spawns enemy role i32Index with team index 1 and puts it in m_pMonsterArray, so it is
        /// stepped, hit and judged like a monster. The live counter is raised to match for
        /// CheckCheat. Multiplayer enemies use the manual AI driven by network commands, and
        /// offline ones the arena AI.
        /// </summary>
        private void CreateEnemyRole(int i32Index, GameObject vBornPoint, cs_packet_fight_data csFightData, js_ai_role[] jsMultiPlayerRoleAI) {
            GameObject roleObject;
            js_ai_role vjsRole;
            AI_COMMAND_GENERATOR_ID aiCommandId;
            AI_ID aiId;
            CHAR_STATE_MACHINE_TYPE machineType;
            if (m_csStart) {
                roleObject = GameObject.Instantiate(m_MeshEnemyRole[i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
                roleObject.name = csFightData.m_pcsEnemyFightRole[i32Index].m_szName;
                cCommon.SetRoleDressSkin(csFightData.m_pcsEnemyFightRole[i32Index].m_szDressName, roleObject);
                cCommon.SetRoleWeaponSkin(csFightData.m_pcsEnemyFightRole[i32Index].m_szWeaponName, roleObject);
            } else {
                roleObject = GameObject.Instantiate(m_MeshEnemyRole[i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
                roleObject.name = "enemy_role";
            }
            SkinnedMeshRenderer skin = roleObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skin) {
                skin.receiveShadows = false;
            }
            vjsRole = new js_ai_role();
            if (jsMultiPlayerRoleAI != null) {
                aiCommandId = AI_COMMAND_GENERATOR_ID.ROLE_MANUAL;
                aiId = AI_ID.ROLE_NORMAL;
                machineType = CHAR_STATE_MACHINE_TYPE.ROLE;
            } else {
                aiCommandId = AI_COMMAND_GENERATOR_ID.ROLE_ARENA;
                aiId = AI_ID.ROLE_ARENA;
                machineType = CHAR_STATE_MACHINE_TYPE.ROLE_ARENA;
            }
            vjsRole.m_i32TeamIndex = 1;
            vjsRole.Init(roleObject, aiId, machineType, aiCommandId, (uint)i32Index, 0, null, this, 0,
                csFightData.m_pcsEnemyFightRole[i32Index].m_szHorseDressName, m_Frames, 0);
            if (m_pEnemyRoleWeapon != null && m_pEnemyRoleWeapon.Length > i32Index) {
                GameObject weapon = null;
                GameObject weapon1 = null;
                GameObject horseWeapon = null;
                GameObject fashionWeapon = null;
                weapon = GameObject.Instantiate(m_pEnemyRoleWeapon[i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
                // As with friendly roles, the second half of the weapon array holds the optional
                // second weapon.
                if (m_pEnemyRoleWeapon[m_pEnemyRoleWeapon.Length / 2 + i32Index]) {
                    weapon1 = GameObject.Instantiate(m_pEnemyRoleWeapon[m_pEnemyRoleWeapon.Length / 2 + i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
                }
                horseWeapon = GameObject.Instantiate(m_pEnemyRoleHorseWeapon[i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
                if (m_pEnemyRoleFashionWeapon[i32Index]) {
                    fashionWeapon = GameObject.Instantiate(m_pEnemyRoleFashionWeapon[i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
                }
                if (null != UI.NameUI) {
                    vjsRole.m_NameTransform = UI.NameUI.CreatePlayerName(new cs_player_name_info(roleObject.name,
                        csFightData.m_pcsEnemyFightRole[i32Index].m_szGuildName,
                        csFightData.m_pcsEnemyFightRole[i32Index].m_u16GuildRank,
                        csFightData.m_pcsEnemyFightRole[i32Index].m_i16GuildMemRank));
                }
                cCommon.CombRole(roleObject, weapon, weapon1, horseWeapon, fashionWeapon);
                vjsRole.m_HorseWeapon = horseWeapon;
                vjsRole.m_FashionWeapon = fashionWeapon;
                vjsRole.m_Weapon = weapon;
                vjsRole.m_Weapon1 = weapon1;
                vjsRole.m_HorseWeapon.SetActive(false);
                if (vjsRole.m_FashionWeapon) {
                    vjsRole.m_FashionWeapon.SetActive(false);
                }
            }
            // When the player is on side 0, enemies get the plain Hp bar.
            if (m_i32TeamIndex == 0 && m_MonsterHp) {
                vjsRole.SetMonsterHp(GameObject.Instantiate(m_MonsterHp, roleObject.transform.position,
                    m_MonsterHp.transform.rotation) as GameObject);
            }
            m_pMonsterArray.Add(vjsRole);
            m_SafeDataMonsterCount.Set(m_SafeDataMonsterCount.Get() + 1);
            // In multiplayer with the player on side 1, this list holds the player's own side. The
            // player gets Hp_lv and allies get Hp_qing.
            if (jsMultiPlayerRoleAI != null) {
                if (m_i32TeamIndex != 0) {
                    if (roleObject.name == m_csStart.m_PlayerData.m_szRoleName) {
                        SetSelfRole(vjsRole, csFightData.m_pcsEnemyFightRole[i32Index]);
                        vjsRole.SetMonsterHp(GameObject.Instantiate(m_TeamHp, roleObject.transform.position,
                            m_TeamHp.transform.rotation) as GameObject);
                    } else {
                        vjsRole.SetMonsterHp(GameObject.Instantiate(m_TeamHp2, roleObject.transform.position,
                            m_TeamHp2.transform.rotation) as GameObject);
                    }
                }
                m_csStart.m_PlayerData.GetFightPanel(i32Index).m_szName = csFightData.m_pcsEnemyFightRole[i32Index].m_szName;
                m_csStart.m_PlayerData.GetFightPanel(i32Index).m_i32RoleLevel = csFightData.m_pcsEnemyFightRole[i32Index].m_i32RoleLevel;
                jsMultiPlayerRoleAI[i32Index] = vjsRole;
            } else {
                // Offline, the first enemy role created while damage sample 2 is unused takes it.
                // The first two enemy roles are kept for the boss panel and BorderClip.
                if (!m_BattleOperate.blDamageSample2Used) {
                    vjsRole.m_pDamageSample = m_BattleOperate.m_pDamageSample2;
                    m_BattleOperate.blDamageSample2Used = true;
                }
                if (i32Index == 0) {
                    m_jsEnemyAI = vjsRole;
                } else if (i32Index == 1) {
                    m_jsEnemyAI2 = vjsRole;
                }
            }
        }

        /// <summary>
        /// Spawns a chest as a role with the chest AI. With the high-speed setting it casts no
        /// shadows. The state count from the table is passed to Init for the chest's states.
        /// </summary>
        private void CreateChest(int i32Index, GameObject vBornPoint, cs_packet_fight_data csFightData, cs_table csTable) {
            GameObject chestObject = GameObject.Instantiate(m_pMeshChest[i32Index], vBornPoint.transform.position, vBornPoint.transform.rotation) as GameObject;
            js_ai_role vjsRole;
            int i32StateNum;
            SkinnedMeshRenderer skin = chestObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skin) {
                if (m_csStart.m_csPlayer.m_PlayerData.m_GameSettings.m_blHighSpeed)
                    skin.castShadows = false;
                skin.receiveShadows = false;
            }
            chestObject.name = "chest_" + i32Index;
            vjsRole = new js_ai_role();
            i32StateNum = csTable.GetChestStateNum((uint)csFightData.m_pChestConfig[i32Index].m_i32MonsterIndex);
            vjsRole.Init(chestObject, AI_ID.CHEST, CHAR_STATE_MACHINE_TYPE.CHEST, AI_COMMAND_GENERATOR_ID.BOSS_P01,
                (uint)i32Index, i32Index, null, this, 0, null, m_Frames, i32StateNum);
            m_pChestArray.Add(vjsRole);
        }

        /// <summary>
        /// Loads skill prefabs for roles in [i32Start, i32RoleDataNum). A null role ends the loop,
        /// so entries after the first gap are skipped. A role that already has m_pSkillList is
        /// skipped, which keeps late-join calls from UpdateMultiPlayerRole from reloading. Only
        /// index 0 applies campaign cooldown changes (status 4). Panel skill slots are filled only
        /// for the role named like the local player.
        /// </summary>
        private void InitRoleSkill(int i32Start, int i32RoleDataNum, cs_fight_role[] pcsFightRole, cs_table csTable, cs_fight_panel vFightPanel) {
            for (int i = i32Start; i < i32RoleDataNum; i++) {
                int j;
                cs_fight_role csFightRole = pcsFightRole[i];
                if (csFightRole == null)
                    break;
                if (csFightRole.m_pSkillList != null)
                    continue;
                if (i == 0) {
                    cs_campaign_fight_answer csAnswer = m_csStart.m_PlayerData.m_CampaignFightAnswer;
                    for (j = 0; j < csAnswer.m_i32StatusCount; j++) {
                        if (csAnswer.m_pi32Status[j] != 4)
                            continue;
                        cCommon.UpdateSkillCd(csFightRole.m_pcsSkill, (uint)csAnswer.m_pi32P1[j], csAnswer.m_pi32P2[j]);
                        cCommon.UpdateSkillCd(csFightRole.m_pcsFashionSkill, (uint)csAnswer.m_pi32P1[j], csAnswer.m_pi32P2[j]);
                    }
                }
                csFightRole.m_pSkillList = new GameObject[csFightRole.m_i32SkillNum];
                for (j = 0; j < csFightRole.m_pSkillList.Length; j++) {
                    csFightRole.m_pSkillList[j] = csCommon.LoadObject(cs_asset_bundle.m_SkillBundle,
                        "prefabs/skill/", csTable.GetSkillPrefabName(csFightRole.m_pcsSkill[j].m_u32Id)) as GameObject;
                    if (m_csStart.m_PlayerData.m_szRoleName == pcsFightRole[i].m_szName) {
                        vFightPanel.m_pSkill[j].m_blLock = true;
                        vFightPanel.m_pSkill[j].m_blCdStart = false;
                        vFightPanel.m_pSkill[j].m_blMp = false;
                        vFightPanel.m_pSkill[j].m_u32SkillId = csFightRole.m_pcsSkill[j].m_u32Id;
                        vFightPanel.m_pSkill[j].m_i32Mp = csFightRole.m_pcsSkill[j].m_i32MpCost.Get();
                        vFightPanel.m_pSkill[j].m_i32Cd = csFightRole.m_pcsSkill[j].m_i32CoolDown.Get();
                        // A slot stays locked unless the skill's level is above 0.
                        if (csFightRole.m_pcsSkill[j].m_i32SkillLevel > 0) {
                            vFightPanel.m_pSkill[j].m_blLock = false;
                        }
                    }
                }
                csFightRole.m_pFashionSkillList = new GameObject[csFightRole.m_i32FashionSkillNum];
                for (j = 0; j < csFightRole.m_pFashionSkillList.Length; j++) {
                    csFightRole.m_pFashionSkillList[j] = csCommon.LoadObject(cs_asset_bundle.m_SkillBundle,
                        "prefabs/skill/", csTable.GetSkillPrefabName(csFightRole.m_pcsFashionSkill[j].m_u32Id)) as GameObject;
                    if (m_csStart.m_PlayerData.m_szRoleName == pcsFightRole[i].m_szName) {
                        vFightPanel.m_pFashionSkill[j].m_blLock = true;
                        vFightPanel.m_pFashionSkill[j].m_blCdStart = false;
                        vFightPanel.m_pFashionSkill[j].m_blMp = false;
                        vFightPanel.m_pFashionSkill[j].m_u32SkillId = csFightRole.m_pcsFashionSkill[j].m_u32Id;
                        vFightPanel.m_pFashionSkill[j].m_i32Mp = csFightRole.m_pcsFashionSkill[j].m_i32MpCost.Get();
                        vFightPanel.m_pFashionSkill[j].m_i32Cd = csFightRole.m_pcsFashionSkill[j].m_i32CoolDown.Get();
                        if (csFightRole.m_pcsFashionSkill[j].m_i32SkillLevel > 0) {
                            vFightPanel.m_pFashionSkill[j].m_blLock = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an array twice the monster count. Normal prefab i goes in slot i, and dead prefab
        /// i (name_dead, else name_1) in slot i + n; with n = 3, monster 1's dead prefab sits in
        /// slot 4. It then counts boss-type configs (2, 3 and 4) in every wave: friendly ones into
        /// m_fFriendBossTotalNum, enemy ones into m_SafeDataBossTotalNum. Returns null when n is 0.
        /// </summary>
        private GameObject[] InitMonster(cs_table csTable, int i32MonsterDataNum, cs_fight_monster[] pcsFightMonster,
                                         int i32MonsterBornNum, cs_fight_monster_born[] pcsFightMonsterBorn, int blTeam) {
            GameObject[] pMonster = null;
            if (i32MonsterDataNum > 0) {
                pMonster = new GameObject[i32MonsterDataNum * 2];
                int i;
                for (i = 0; i < i32MonsterDataNum; i++) {
                    string szPrefabName = csTable.GetMonsterPrefabName(pcsFightMonster[i].m_u32Id);
                    pMonster[i] = csCommon.LoadObject(cs_asset_bundle.m_MonsterBundle,
                        "prefabs/char/fight/monster/", szPrefabName) as GameObject;
                    pMonster[i + i32MonsterDataNum] = csCommon.LoadObject(cs_asset_bundle.m_MonsterBundle,
                        "prefabs/char/fight/monster/", szPrefabName + "_dead") as GameObject;
                    if (pMonster[i + i32MonsterDataNum] == null) {
                        pMonster[i + i32MonsterDataNum] = csCommon.LoadObject(cs_asset_bundle.m_MonsterBundle,
                            "prefabs/char/fight/monster/", szPrefabName + "_1") as GameObject;
                    }
                }
                for (i = 0; i < i32MonsterBornNum; i++) {
                    cs_fight_monster_born csFightMonsterBorn = pcsFightMonsterBorn[i];
                    for (int j = 0; j < csFightMonsterBorn.m_i32ConfigNum.Get(); j++) {
                        uint u32Type = pcsFightMonster[csFightMonsterBorn.m_pConfig[j].m_i32MonsterIndex].m_u32Type;
                        if (u32Type == 2 || u32Type == 3 || u32Type == 4) {
                            if (blTeam != 0) {
                                m_fFriendBossTotalNum++;
                            } else {
                                m_SafeDataBossTotalNum.Set(m_SafeDataBossTotalNum.Get() + 1);
                                // Waves are visited in order, so this ends as the 1-based number
                                // of the last wave holding a boss; a boss in wave index 4 gives 5.
                                m_iBossWaveNum = i + 1;
                            }
                        }
                    }
                }
            }
            return pMonster;
        }
    
        /// <summary>
        /// The player's role has died and its death animation has started; Revive resets it.
        /// </summary>
        private bool m_blRoleDead;
        /// <summary>
        /// The outcome is decided. Spawning and input stop, UpdateProcess begins the end sequence,
        /// and survivors of the losing side are killed.
        /// </summary>
        private bool m_blStartEnd; 
        /// <summary>
        /// The scene is inactive. End and the portal modes in Init set it, and it makes
        /// UpdateProcess and StepProcess return at once.
        /// </summary>
        private bool m_blEnd;
        
        /// <summary>
        /// True while the revive offer is open. It keeps UpdateProcess from dispatching BattleEnd.
        /// </summary>
        private bool mShowRevive;
        
        /// <summary>
        /// Effect names and pool sizes are paired by index, and both are replaced from the scene
        /// component. SceneControlInit builds one store per name, so the two arrays must be the
        /// same length.
        /// </summary>
        public string[] m_pHittedEffectName = new string[] { "ms_SW", "ms_SiWang", "ms_SJ", "SJ_dian", "SJ_huoyan", "shouhu_SJ", "msE_jiaxie_s" };
        public int[] m_pi32HittedEffectCacheNum = new int[] { 10, 10, 40, 5, 5, 5, 1 };
        public c_effect_store[] m_pHittedEffectStore;

        GameObject[] m_pEffectHun;
        GameObject[] m_pEffectHpBall;
        GameObject m_MonsterHp;
        GameObject m_TeamHp;
        GameObject m_TeamHp2;
        private cs_common_store m_HunHpStore;
        private cs_common_store m_HunMpStore;
        /// <summary>
        /// Pool sizes for HP orbs (0) and MP orbs (1), used for both the orb stores and the absorb
        /// effect stores.
        /// </summary>
        public int[] m_pi32HunEffectCacheNum = new int[] { 20, 20 };
        public c_effect_store[] m_pHunEffectStore;
        
        /// <summary>
        /// Live hostile actors: enemy monsters and enemy roles.
        /// </summary>
        public ArrayList m_pMonsterArray;
        private ArrayList m_pMonsterDeadArray;
        /// <summary>
        /// Live friendly actors: the player, the friend, networked teammates and the friendly-team
        /// monsters that MonsterCreate adds here.
        /// </summary>
        public ArrayList m_pRoleArray;
        private ArrayList m_pRoleDeadArray;
        public ArrayList m_pChestArray;
        private ArrayList m_pChestDeadArray;
        /// <summary>
        /// Orbs in flight. Each is a js_hun taken from an orb store and returned to it when
        /// collected.
        /// </summary>
        private ArrayList m_pHunEffectArray;


        /// <summary>
        /// Countdown set by Born when a type-2 boss is queued. When it reaches 0, StepProcess
        /// dispatches BattleBeforeBossCreated.
        /// </summary>
        public int m_i32BossBornFrames;
        private int m_iLastBornFrame;
        
        /// <summary>
        /// A nonzero value asks StepProcess to spawn role 1 beside the player once.
        /// </summary>
        public int m_CallFriend;
        
        /// <summary>
        /// Frame at which the outcome was decided.
        /// </summary>
        private int m_EndFrame;
        /// <summary>
        /// Nonzero when the fight is networked. Buttons and gestures then only send command
        /// packets, and roles act when the server's frames come back through
        /// MultiPlayerFrameProcess.
        /// </summary>
        private int m_blByNet;
        private GameObject[] m_pRole ;
        /// <summary>
        /// Twice the role count: first weapons in the first half, optional second weapons in the
        /// second.
        /// </summary>
        private GameObject[] m_pRoleWeapon;
        private GameObject[] m_pRoleHorseWeapon;
        private GameObject[] m_pRoleFashionWeapon;
        
        /// <summary>
        /// Prefab arrays actually instantiated. In mesh mode they hold baked copies; otherwise they
        /// alias m_Monster, m_Team, m_pRole and m_pChest.
        /// </summary>
        private GameObject[] m_MeshMonster;
        private cs_mesh_braker[] m_MeshBraker;
        private GameObject[] m_MeshRole;
        GameObject[] m_pChest;
        GameObject[] m_pMeshChest;
        /// <summary>
        /// Queues of pending spawns with their born effect, one for enemies and one for the
        /// friendly team.
        /// </summary>
        private csBornControl m_cBornControl;
        private GameObject[] m_Team;
        private GameObject[] m_MeshTeam;
        private cs_mesh_braker[] m_MeshTeamBraker;
        private int m_iLastTeamBornFrame;
        private csBornControl m_cTeamBornControl;


        private Camera m_MainCamera;
        private BattleUI m_BattleUI;
        private GUIText mFps;


        private GameObject[] m_pEnemyRole;
        private GameObject[] m_pEnemyRoleWeapon;
        private GameObject[] m_pEnemyRoleHorseWeapon;
        private GameObject[] m_pEnemyRoleFashionWeapon;
        private GameObject[] m_MeshEnemyRole;
        
        //boss
        private js_ai_role m_jsEnemyAI;
        private js_ai_role m_jsEnemyAI2;
        public int m_iBossWaveNum;
        /// <summary>
        /// Set for TEAMFIGHT in Init. It tracks every boss in m_pBossAI2 for the two boss HP bars.
        /// </summary>
        private bool m_blEnableMultiBoss;
        /// <summary>
        /// Sized by the boss total in SceneControlInit. A boss takes the first empty slot, and its
        /// next stage takes over the same slot.
        /// </summary>
        private js_ai_role[] m_pBossAI2;
    
        /// <summary>
        /// Total real time spent inside offline StepProcess calls.
        /// </summary>
        private float m_fAiProcessTime;
        
        private float m_iLastUpdateTime;

        public js_ai_role m_jsRoleAI;
        public js_ai_role m_jsFriendAI;
        private js_ai_role m_jsGodAI;
        private js_ai_role m_jsGuardAI;
        /// <summary>
        /// Camera anchors: the player's role-camera child, a cached role-camera child of the
        /// player's horse, and the spawn point of the guarded target (type 1004).
        /// </summary>
        private Transform m_vTransformCamera;
        private Transform m_vHorseTransformCamera;
        private Transform mGuardTransformCamera;
       
        /// <summary>
        /// Camera offset from the anchor. X is 0, Y comes from the camera height at setup, and Z
        /// comes from the scene component.
        /// </summary>
        private float m_fCameraOffsetX;
        private float m_fCameraOffsetY;
        public float m_fCameraOffset = -16;
        
        /// <summary>
        /// The player's position in the combined panel list. Its own team comes first and the enemy
        /// team after, so enemy 0 sits at the own team's length.
        /// </summary>
        public int m_i32SelfIndex;

        public csGuildFight m_cGuildFight;
        public bool m_blCatchEnable = true;
        public bool m_blRollEnable = true;

        public bool m_blGuildFight;
        /// <summary>
        /// 0 unless the local player is found among the enemy roles of a guild fight, then 1. It is
        /// compared with the flag owner to decide the outcome.
        /// </summary>
        private int m_i32TeamIndex;

        /// <summary>
        /// Buffered multiplayer replay and the read cursor used by the DecodePacket methods.
        /// </summary>
        private byte[] m_pMultiPlayerData;
        private int m_i32MultiPlayerDataPos;

        /// <summary>
        /// Field-of-view kick. The 11 samples rise to 1 and fall back to 0, and LateUpdate2
        /// subtracts the curve's value from the field of view while it runs.
        /// </summary>
        cCurve m_cHittedMoveCurve;
        private float[] m_fHittedMoveCurve = new float[] {
                0.0f,0.5f,0.8f,0.9f,0.95f,1,0.95f,0.9f,0.8f,0.5f,0
        };
        /// <summary>
        /// The ten hit movement step arrays picked by GetHittedMoveStep.
        /// </summary>
        public float[] m_pfHittedMoveStepType1;
        public float[] m_pfHittedMoveStepType2;
        public float[] m_pfHittedMoveStepType3;
        public float[] m_pfHittedMoveStepType4;
        public float[] m_pfHittedMoveStepType5;
        public float[] m_pfHittedMoveStepType6;
        public float[] m_pfHittedMoveStepType7;
        public float[] m_pfHittedMoveStepType8;
        public float[] m_pfHittedMoveStepType9;
        public float[] m_pfHittedMoveStepType10;
        private float m_fieldOfView;
        
        public csRandom m_Random;
        
        public uint m_u32Id;
        
        /// <summary>
        /// In networked mode this only sends CALL_HORSE, and the horse is summoned when
        /// MultiPlayerFrameProcess applies the echoed command. Offline, the player acts at once.
        /// </summary>
        void ClickHandlerHorse(string clickname) {
            EventWrapper.Dispatch<string>(GameEvent.BattleButtonClicked, "Horse_Button");
            
            if (m_blByNet != 0) {
                m_csStart.m_PlayerData.m_ControlOperate.m_u32CommandId = ZM_CONTROL_COMMAND.CALL_HORSE;
                m_csStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CONTROL_COMMAND);
            } else {
                if (m_jsRoleAI != null) {
                    m_jsRoleAI.ClickHandlerHorse();
                }    
            }
        }    
        
        /// <summary>
        /// Same send-or-act pattern as the horse button, with CALL_FRIEND.
        /// </summary>
        void ClickHandlerFriend(string clickname) {
            EventWrapper.Dispatch<string>(GameEvent.BattleButtonClicked, "Comrade_Button");
            
            if (m_blByNet != 0) {
                m_csStart.m_PlayerData.m_ControlOperate.m_u32CommandId = ZM_CONTROL_COMMAND.CALL_FRIEND;
                m_csStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CONTROL_COMMAND);
            } else {
                if (m_jsRoleAI != null) {
                    m_jsRoleAI.ClickHandlerFriend();
                }
            }
        }

        /// <summary>
        /// Same send-or-act pattern, with AUTO_FIGHT.
        /// </summary>
        void ClickHandlerAutoFight() {
            EventWrapper.Dispatch<string>(GameEvent.BattleButtonClicked, "BtnAutoFight");

            if (m_blByNet != 0) {
                m_csStart.m_PlayerData.m_ControlOperate.m_u32CommandId = ZM_CONTROL_COMMAND.AUTO_FIGHT;
                m_csStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CONTROL_COMMAND);
            } else {
                if (m_jsRoleAI != null)
                {
                    m_jsRoleAI.ClickHandlerAutoFight();
                }
            }
        }

        /// <summary>
        /// Skill buttons 1 to 3 map to skill indices 0 to 2.
        /// </summary>
        public void OnClickSkill1() {
            EventWrapper.Dispatch<string>(GameEvent.BattleButtonClicked, "Button_Skill1");
            DoChickSkill(0);
        }
        
        public void OnClickSkill2() {
            EventWrapper.Dispatch<string>(GameEvent.BattleButtonClicked, "Button_Skill2");
            DoChickSkill(1);
        }
        
        public void OnClickSkill3() {
            EventWrapper.Dispatch<string>(GameEvent.BattleButtonClicked, "Button_Skill3");
            DoChickSkill(2);
        }

        /// <summary>
        /// The command id is CAST_SKILL01 plus the index, which relies on the three skill commands
        /// being consecutive. Index 2 sends CAST_SKILL03, which MultiPlayerFrameProcess turns back
        /// into ClickHandlerSkill(2).
        /// </summary>
        private void DoChickSkill(int iIndex) {
            if (m_blByNet != 0) {
                m_csStart.m_PlayerData.m_ControlOperate.m_u32CommandId = (ZM_CONTROL_COMMAND)(ZM_CONTROL_COMMAND.CAST_SKILL01 + iIndex);
                m_csStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CONTROL_COMMAND);
            } else {
                if (m_jsRoleAI != null) {
                    m_jsRoleAI.ClickHandlerSkill(iIndex);
                }
            }
        }

        /// <summary>
        /// Portal modes replace the scene component with js_arena or js_caravan and mark this
        /// controller ended, so it never updates. TEAMFIGHT enables multi-boss tracking before the
        /// common setup.
        /// </summary>
        public void Init(js_scene_control vjsSceneControl) {
            switch (Game.Battle.type) {
                case ZM_FIGHT_DATA_TYPE.ARENA_PORTAL:
                    m_blEnd = true;
                    GameUITool.Destroy(vjsSceneControl);
                    vjsSceneControl.gameObject.AddComponent<js_arena>();  
                    break;
                case ZM_FIGHT_DATA_TYPE.CARAVAN_PORTAL:
                    m_blEnd = true;
                    GameUITool.Destroy(vjsSceneControl);
                    vjsSceneControl.gameObject.AddComponent<js_caravan>();
                    break;
                case ZM_FIGHT_DATA_TYPE.TEAMFIGHT:
                    m_blEnableMultiBoss = true;
                    SceneControlInit(vjsSceneControl);
                    break;
                default:
                    SceneControlInit(vjsSceneControl);
                    break;
            }
        }
        
        public void RoleListAnimationPause(ArrayList pRoleArray) {
            for (int i = 0; i < pRoleArray.Count; i++)
            {
                js_ai_role someScript = pRoleArray[i] as js_ai_role;
                someScript.AnimationPause();
            }
        }

        public void RoleListAnimationResume(ArrayList pRoleArray) {
            for (int i = 0; i < pRoleArray.Count; i++)
            {
                js_ai_role someScript = pRoleArray[i] as js_ai_role;
                someScript.AnimationResume();
            }

        }

        /// <summary>
        /// Covers all six actor lists, dead ones included, so death animations freeze too.
        /// </summary>
        void AnimationPause() {
            RoleListAnimationPause(m_pChestArray);
            RoleListAnimationPause(m_pChestDeadArray);
            RoleListAnimationPause(m_pMonsterArray);
            RoleListAnimationPause(m_pMonsterDeadArray);
            RoleListAnimationPause(m_pRoleArray);
            RoleListAnimationPause(m_pRoleDeadArray);
        }
        
        void AnimationResume() {
            RoleListAnimationResume(m_pChestArray);
            RoleListAnimationResume(m_pChestDeadArray);
            RoleListAnimationResume(m_pMonsterArray);
            RoleListAnimationResume(m_pMonsterDeadArray);
            RoleListAnimationResume(m_pRoleArray);
            RoleListAnimationResume(m_pRoleDeadArray);
        }
        
        /// <summary>
        /// Removes dead bosses (types 2 and 3) without waiting for their death animation. The i--
        /// keeps the index on the element that shifted into the removed slot.
        /// </summary>
        public void BossForceDestory()
        {
            for (int i = 0; i < m_pMonsterDeadArray.Count; i++)
            {
                js_ai_role someScript = m_pMonsterDeadArray[i] as js_ai_role;
                if (someScript.m_Char.m_pBaseAttr[2] == 2
                    || someScript.m_Char.m_pBaseAttr[2] == 3)
                {
                    someScript.UnInit();
                    m_pMonsterDeadArray.RemoveAt(i);
                    i--;
                }
                
                
            }
        }
        
        public BattleUI GetBattleUI() {
            return m_BattleUI;
        }
        
        /// <summary>
        /// Spawns a player who joined mid-fight, only in two-team games. Player indices below the
        /// own team's length are the own team; higher ones are an enemy index plus that length. A
        /// role is made only when its data exists and its slot is empty, so a repeated PLAYER_ENTER
        /// does nothing. Born points are numbered from 1 and wrap past 20 by one subtraction, so
        /// index 23 uses point 4.
        /// </summary>
        void UpdateMultiPlayerRole(int i32PlayerIndex, cs_packet_fight_data csFightData) {
            if (m_jsMultiPlayerRoleAI2 == null)
                return;
            int i32Index;
            if (i32PlayerIndex < m_jsMultiPlayerRoleAI.Length) {
                i32Index = i32PlayerIndex;
                if (csFightData.m_pcsFightRole[i32Index] != null
                    && m_jsMultiPlayerRoleAI[i32Index] == null) {
                    InitRoleSkill(i32Index, i32Index + 1, csFightData.m_pcsFightRole, dbc.m_Table, m_csStart.m_PlayerData.GetFightPanel());
                    csCommon.UpdateRoleFightData(0, csFightData.m_pcsFightRole.Length, csFightData.m_pcsFightRole, m_pRole, m_pRoleWeapon, m_pRoleHorseWeapon, m_pRoleFashionWeapon);
                    int i32PointIndex = i32Index + 1;
                    if (i32PointIndex > 20)
                        i32PointIndex -= 20;
                    GameObject bornPoint = GameObject.Find("point_shou_" + i32PointIndex) as GameObject;
                    CreateRole(i32Index, bornPoint, csFightData, m_jsMultiPlayerRoleAI);
                }
            } else {
                i32Index = i32PlayerIndex - m_jsMultiPlayerRoleAI.Length;
                if (csFightData.m_pcsEnemyFightRole[i32Index] != null
                    && m_jsMultiPlayerRoleAI2[i32Index] == null) {
                    InitRoleSkill(i32Index, i32Index + 1, csFightData.m_pcsEnemyFightRole, dbc.m_Table, m_csStart.m_PlayerData.GetFightPanel());
                    csCommon.UpdateRoleFightData(0, csFightData.m_pcsEnemyFightRole.Length, csFightData.m_pcsEnemyFightRole, m_pEnemyRole, m_pEnemyRoleWeapon, m_pEnemyRoleHorseWeapon, m_pEnemyRoleFashionWeapon);
                    int i32PointIndex = i32Index + 1;
                    if (i32PointIndex > 20)
                        i32PointIndex -= 20;
                    GameObject bornPoint = GameObject.Find("point_g_" + i32PointIndex) as GameObject;
                    CreateEnemyRole(i32Index, bornPoint, csFightData, m_jsMultiPlayerRoleAI2);
                }
            }
        }

        /// <summary>
        /// Factory for the orb stores. Each call makes one js_hun whose effect is the first prefab
        /// of the pair, instantiated 1000 units up so an unused pooled orb stays out of view.
        /// </summary>
        private object HunCreate(GameObject[] pEffectHun) {
            GameObject tempGameObject;
            
            js_hun vjsHun = new js_hun();
            m_vTempVector3.x = 0;
            m_vTempVector3.y = 1000;
            m_vTempVector3.z = 0;
            tempGameObject = (GameObject)GameObject.Instantiate(pEffectHun[0], m_vTempVector3, Quaternion.identity);
            vjsHun.m_Effect = tempGameObject;
            return vjsHun;
        }

        /// <summary>
        /// Store callbacks: the HP store builds from m_pEffectHpBall and the MP store from
        /// m_pEffectHun.
        /// </summary>
        private object HunHpCreate(object vObject) {
            return HunCreate(m_pEffectHpBall);
        }

        private object HunMpCreate(object vObject) {
            return HunCreate(m_pEffectHun);
        }

        /// <summary>
        /// Destroy callback for the stores; it destroys the orb's effect object at once.
        /// </summary>
        private void HunDestroy(object vObject, object vInstanceObject)
        {
            js_hun vjsHun = (js_hun)vInstanceObject;
            GameUITool.DestroyImmediate(vjsHun.m_Effect);
            vjsHun = null;
        }

        /// <summary>
        /// Full battle setup, run once from Init. Scene tuning is copied first and the pools are
        /// built. With a dataaccess object, the fight data then drives the borders, camera extents,
        /// multiplayer arrays, monster prefabs, role skills and chests. Actors spawn only after
        /// mesh mode has chosen the prefab arrays, and the camera and UI buttons are hooked last.
        /// </summary>
        private void SceneControlInit(js_scene_control vjsSceneControl)
        {
            mSceneControl = vjsSceneControl;

            m_blMesh = vjsSceneControl.m_blMesh;
            m_fGlobalTimeScale = vjsSceneControl.m_fGlobalTimeScale;

            m_i32BossBornFrames = vjsSceneControl.m_i32BossBornFrames;
            m_HunRotationSpeed = vjsSceneControl.m_HunRotationSpeed;
            m_HunMoveSpeed = vjsSceneControl.m_HunMoveSpeed;
            m_CallFriend = vjsSceneControl.m_CallFriend;
            m_fCameraOffset = vjsSceneControl.m_fCameraOffset;

            m_jsCollideConfig = vjsSceneControl.m_jsCollideConfig;
            m_CollideBorder = vjsSceneControl.m_CollideBorder;
            m_CollideList = vjsSceneControl.m_CollideList;
            m_pfHittedMoveStepType1 = vjsSceneControl.m_pfHittedMoveStepType1;
            m_pfHittedMoveStepType2 = vjsSceneControl.m_pfHittedMoveStepType2;
            m_pfHittedMoveStepType3 = vjsSceneControl.m_pfHittedMoveStepType3;
            m_pfHittedMoveStepType4 = vjsSceneControl.m_pfHittedMoveStepType4;
            m_pfHittedMoveStepType5 = vjsSceneControl.m_pfHittedMoveStepType5;
            m_pfHittedMoveStepType6 = vjsSceneControl.m_pfHittedMoveStepType6;
            m_pfHittedMoveStepType7 = vjsSceneControl.m_pfHittedMoveStepType7;
            m_pfHittedMoveStepType8 = vjsSceneControl.m_pfHittedMoveStepType8;
            m_pfHittedMoveStepType9 = vjsSceneControl.m_pfHittedMoveStepType9;
            m_pfHittedMoveStepType10 = vjsSceneControl.m_pfHittedMoveStepType10;

            // Replaces the field defaults; the cache pools below are sized from these arrays.
            m_pHittedEffectName = vjsSceneControl.m_pHittedEffectName;
            m_pi32HittedEffectCacheNum = vjsSceneControl.m_pi32HittedEffectCacheNum;

            m_pi32HunEffectCacheNum = vjsSceneControl.m_pi32HunEffectCacheNum;

            // The FPS label starts empty and is written only in debug builds by UpdateProcess.
            mFps = GameObject.Find("Fps").guiText;
            mFps.text = string.Empty;


            // The battle UI root is built from the UI bundle and moved to y 500; BattleUI itself
            // is then taken from the UI camera.
            GameObject tempMainObj = GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle,
                                                                    "UI/Battle/Battle/", 
                                                                    "BattleUIRoot")) as GameObject;
            tempMainObj.name = "UIRoot";

            tempMainObj.transform.localPosition = new Vector3(0.0f, 500.0f);

            m_BattleUI = GameUI.UICamera.GetComponent<BattleUI>();
            Game.PlayerData.m_csFightResult.Init();


            m_MainCamera = Camera.main;
            EventWrapper.Dispatch(GameEvent.BattleStart);

            cs_packet_fight_data csFightData = null;
            cs_table csTable;
            cs_fight_panel csFightPanel = null;
            m_csGestures = new cs_gestures();

            // Mesh mode is forced off here and turned on only when cs_start asks for it.
            m_blMesh = 0;
            m_pChestArray = new ArrayList();
            m_pChestDeadArray = new ArrayList();
            m_pMonsterArray = new ArrayList();
            m_pMonsterDeadArray = new ArrayList();
            m_pRoleArray = new ArrayList();
            m_pRoleDeadArray = new ArrayList();
            m_pHunEffectArray = new ArrayList();
            m_pFindMonstersArray = new ArrayList();
            m_HunHpStore = new cs_common_store();
            m_HunMpStore = new cs_common_store();
            m_iLastBornFrame = 0;

            m_cHittedMoveCurve = new cCurve();

            m_cBornControl = new csBornControl();
            m_cTeamBornControl = new csBornControl();
            

            // A collide_config object in the scene overrides the component's collide config. The
            // fight data then chooses among its four border sets.
            GameObject oj = GameObject.Find("collide_config");
            if (oj) {
                m_jsCollideConfig = oj.GetComponent<js_collide_config>();
            }

            // Static back reference through which other code reaches the running scene via
            // csCommon.
            csCommon.m_jsSceneControl = this;
            
            m_BornEffect = csCommon.LoadObject(cs_asset_bundle.m_EffectBundle, 
                "Prefabs/effect/", "ms_born") as GameObject;


            m_pEffectHun = new GameObject[2];
            m_pEffectHun[0] = csCommon.LoadObject(cs_asset_bundle.m_EffectBundle, 
                "Prefabs/effect/", "role_hun_lan") as GameObject;
            m_pEffectHun[1] = csCommon.LoadObject(cs_asset_bundle.m_EffectBundle, 
                "Prefabs/effect/", "role_hun_lan_xi") as GameObject;

            m_pEffectHpBall = new GameObject[2];
            m_pEffectHpBall[0] = csCommon.LoadObject(cs_asset_bundle.m_EffectBundle, 
                "Prefabs/effect/", "role_hun_hong") as GameObject;
            m_pEffectHpBall[1] = csCommon.LoadObject(cs_asset_bundle.m_EffectBundle, 
                "Prefabs/effect/", "role_hun_hong_xi") as GameObject;

            m_MonsterHp = csCommon.LoadObject(cs_asset_bundle.m_EffectBundle,
                "Prefabs/effect/", "Hp") as GameObject;

            m_TeamHp = csCommon.LoadObject(cs_asset_bundle.m_EffectBundle,
                "Prefabs/effect/", "Hp_lv") as GameObject;

            m_TeamHp2 = csCommon.LoadObject(cs_asset_bundle.m_EffectBundle,
                "Prefabs/effect/", "Hp_qing") as GameObject;



            AudioClip bornAudioClip = csCommon.LoadAudio(cs_asset_bundle.m_AudioBundle, 
                "audio/background/", "monster_born") as AudioClip;
            
            //HittedCache Init
            if (m_pHittedEffectName.Length > 0) {
                m_pHittedEffectStore = new c_effect_store[m_pHittedEffectName.Length];
                for (int i = 0; i < m_pHittedEffectName.Length; i++) {
                    m_pHittedEffectStore[i] = new c_effect_store();
                     GameObject effectObject = (GameObject)(GameObject)
                    csCommon.LoadObject(cs_asset_bundle.m_EffectBundle, 
                        "Prefabs/effect/", m_pHittedEffectName[i]);
                    m_pHittedEffectStore[i].Init(effectObject, m_pi32HittedEffectCacheNum[i], i);
                    
                }
            }

            m_HunHpStore.Init(m_pi32HunEffectCacheNum[0], null, HunHpCreate, HunDestroy);
            m_HunMpStore.Init(m_pi32HunEffectCacheNum[1], null, HunMpCreate, HunDestroy);


            // The absorb effect stores use the second prefab of each pair.
            m_pHunEffectStore = new c_effect_store[2];
            m_pHunEffectStore[0] = new c_effect_store();
            m_pHunEffectStore[1] = new c_effect_store();
            m_pHunEffectStore[0].Init(m_pEffectHpBall[1], m_pi32HunEffectCacheNum[0], 0);
            m_pHunEffectStore[1].Init(m_pEffectHun[1], m_pi32HunEffectCacheNum[1], 1);
            
            // Both born controllers last as long as the CJ_GW_CS animation, counted in frames at
            // 30 per second, so a 3-second clip gives 90. Without an animation, 90 is used.
            if (m_BornEffect) {
                if (m_BornEffect.animation) {
                    AnimationState bornState = m_BornEffect.animation["CJ_GW_CS"];
                    m_cBornControl.Init((int)(bornState.length * 30), 30, m_BornEffect, bornAudioClip);
                    m_cTeamBornControl.Init((int)(bornState.length * 30), 30, m_BornEffect, bornAudioClip);
                } else {
                    m_cBornControl.Init(90, 30, m_BornEffect, bornAudioClip);
                    m_cTeamBornControl.Init(90, 30, m_BornEffect, bornAudioClip);
                }
            }

            

            GameObject leftTopPoint = null, rightBottomPoint = null; 

            // Everything in this block needs the dataaccess object that carries cs_start. Without
            // it the scene runs its offline test setup.
            GameObject tempGameObject = (GameObject)GameObject.Find("dataaccess");
            if (tempGameObject != (GameObject) null)
            {
                m_csStart = tempGameObject.GetComponent<cs_start>();
                if (m_csStart.m_blMesh)
                {
                    m_blMesh = 1;
                }
                else
                {
                    m_blMesh = 0;
                }
                csFightData = m_csStart.m_PlayerData.m_csFightData;
                
                // Seeded from the fight data, so random choices follow its seed.
                m_Random = new csRandom((int)csFightData.m_u32RandomSeed);
                
                if (m_jsCollideConfig != null) {
                    // Collision configs 1 to 4 pick a border and obstacle set; any other value
                    // keeps the scene component's.
                    switch (csFightData.m_i32CollisionConfig) {
                        case 1:
                            m_CollideBorder = m_jsCollideConfig.m_CollideBorder1;
                            m_CollideList = m_jsCollideConfig.m_CollideList1;
                            break;
                        case 2:
                            m_CollideBorder = m_jsCollideConfig.m_CollideBorder2;
                            m_CollideList = m_jsCollideConfig.m_CollideList2;
                            break;
                        case 3:
                            m_CollideBorder = m_jsCollideConfig.m_CollideBorder3;
                            m_CollideList = m_jsCollideConfig.m_CollideList3;
                            break;
                        case 4:
                            m_CollideBorder = m_jsCollideConfig.m_CollideBorder4;
                            m_CollideList = m_jsCollideConfig.m_CollideList4;
                            break;
                    }
                }
                csTable = dbc.m_Table;
                leftTopPoint = GameObject.Find(csFightData.m_szLeftTopPoint);
                rightBottomPoint = GameObject.Find(csFightData.m_szRightBottomPoint);
                // The two corner markers may come in either order, and sorting keeps left < right
                // and top < bottom. Markers at x 10 and x -5 give left -5 and right 10.
                if (leftTopPoint.transform.position.x < rightBottomPoint.transform.position.x)  {
                    m_fBorderLeft = leftTopPoint.transform.position.x;
                    m_fBorderRight = rightBottomPoint.transform.position.x;
                } else {
                    m_fBorderLeft = rightBottomPoint.transform.position.x;
                    m_fBorderRight = leftTopPoint.transform.position.x;
                }
                if (leftTopPoint.transform.position.z < rightBottomPoint.transform.position.z) {
                    m_fBorderTop = leftTopPoint.transform.position.z;
                    m_fBorderBottom = rightBottomPoint.transform.position.z;
                } else {
                    m_fBorderTop = rightBottomPoint.transform.position.z;
                    m_fBorderBottom = leftTopPoint.transform.position.z;
                }
                RaycastHit tempHit;
                // Rays through the bottom-left and top-right screen corners hit the ground. Width
                // is (right hit x − left hit x − 2) / 2, and height is the Z span halved; hits at
                // x -6 and 8 give a width of 6. If only the first ray hits, the first hit's
                // coordinates stay in the fields.
                Ray tempRay = Camera.main.ScreenPointToRay(new Vector3(0, 0, 0));
                if (Physics.Raycast(tempRay, out tempHit))
                {
                    m_fCameraWidth = tempHit.point.x;
                    m_fCameraHeight = tempHit.point.z;
                }
                tempRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width, Screen.height, 0));
                if (Physics.Raycast(tempRay, out tempHit))
                {
                    m_fCameraWidth = tempHit.point.x - m_fCameraWidth - 2;
                    m_fCameraHeight = tempHit.point.z - m_fCameraHeight;
                    m_fCameraWidth /= 2;
                    m_fCameraHeight /= 2;
                }
                // Networked fights size one AI slot, one dead flag and one camera slot per listed
                // role. The enemy team gets its own arrays only when enemy roles are listed.
                if (csFightData.m_blMultiPlayer == 1) {
                    m_blByNet = 1;
                    
                    m_jsMultiPlayerRoleAI = new js_ai_role[csFightData.m_pcsFightRole.Length];
                    m_pblDead = new bool[csFightData.m_pcsFightRole.Length];
                    m_vpMultiPlayerTransformCamera = new Transform[csFightData.m_pcsFightRole.Length];
                    m_vpMultiPlayerHorseTransformCamera = new Transform[csFightData.m_pcsFightRole.Length];

                    if (csFightData.m_pcsEnemyFightRole != null
                        && csFightData.m_pcsEnemyFightRole.Length > 0) {
                        m_jsMultiPlayerRoleAI2 = new js_ai_role[csFightData.m_pcsEnemyFightRole.Length];
                        m_pblDead2 = new bool[csFightData.m_pcsEnemyFightRole.Length];
                    }
                }
            }
            m_pVictoryPoint = new GameObject[csFightData.m_pcsFightRole.Length];
            // The born points of the first friendly and first enemy role are stored in
            // leftTopPoint and rightBottomPoint, which serve as spawn markers from here on.
            if (m_csStart) {
                m_csStart.GcCollect();
                if (csFightData.m_pcsFightRole[0] != null)
                {
                    leftTopPoint = GameObject.Find(csFightData.m_pcsFightRole[0].m_szRoleBornPoint);
                }
                
                
                if (csFightData.m_pcsEnemyFightRole != null && csFightData.m_pcsEnemyFightRole[0] != null) {
                    rightBottomPoint = GameObject.Find(csFightData.m_pcsEnemyFightRole[0].m_szRoleBornPoint);
                }    

                // Offline, catching and rolling stay disabled until the main task progress reaches
                // the server's unlock values.
                if (m_blByNet == 0 && m_csStart.m_PlayerData.m_i32MainTaskProgress < m_csStart.m_PlayerData.m_csServerConfig.m_i32OpenCatch) {
                    m_blCatchEnable = false;
                }
                if (m_blByNet == 0 && m_csStart.m_PlayerData.m_i32MainTaskProgress < m_csStart.m_PlayerData.m_csServerConfig.m_i32OpenTumble) {
                    m_blRollEnable = false;
                }
                            
            } else {
                leftTopPoint = GameObject.Find("RoleBornPoint");
                rightBottomPoint = GameObject.Find("RoleBornPoint");
            }

            // Arena and car-rob fights use a dedicated victory point; other modes reuse the
            // player's born point.
            if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.ARENA || Game.Battle.type == ZM_FIGHT_DATA_TYPE.CAR_ROB) {
                m_pVictoryPoint[0] = GameObject.Find("RoleVictoryPoint") as GameObject;
            } else {
                m_pVictoryPoint[0] = leftTopPoint;
            }
            
            if (m_csStart)
            {
                csFightData = m_csStart.m_PlayerData.m_csFightData;
                csTable = dbc.m_Table;
                m_i32SelfIndex = 0;

                // Looks for the local player by name in the friendly list, then in the enemy list.
                // An enemy match is offset by the friendly length, so with 5 friendlies, enemy 2
                // becomes 7.
                int iPlayerMax = 1;
                if (m_jsMultiPlayerRoleAI != null) {
                    iPlayerMax = m_jsMultiPlayerRoleAI.Length;
                    for (int i = 0; i < iPlayerMax; i++) {
                        if (csFightData.m_pcsFightRole[i] == null) {
                            continue;
                        }
                        if (m_csStart.m_PlayerData.m_szRoleName != csFightData.m_pcsFightRole[i].m_szName) {
                            continue;
                        }
                        m_i32SelfIndex = i;
                        break;
                    }
                }

                int iPlayerMax2 = 0;
                if (m_jsMultiPlayerRoleAI2 != null) {
                    iPlayerMax2 = m_jsMultiPlayerRoleAI2.Length;
                    for (int i = 0; i < iPlayerMax2; i++) {
                        if (csFightData.m_pcsEnemyFightRole[i] == null) {
                            continue;
                        }
                        if (m_csStart.m_PlayerData.m_szRoleName != csFightData.m_pcsEnemyFightRole[i].m_szName) {
                            continue;
                        }
                        m_i32SelfIndex = i + m_jsMultiPlayerRoleAI.Length;
                        break;
                    }
                }
                
                // Panels for every player of both teams are created here, and later code indexes
                // them by player index.
                m_csStart.m_PlayerData.CreateFightPanel(iPlayerMax + iPlayerMax2, m_i32SelfIndex);
                csFightPanel = m_csStart.m_PlayerData.GetFightPanel();
                csFightPanel.m_i32GodLevel = csFightData.m_i32GodLevel;
                csFightPanel.m_i32GodEndTime = csFightData.m_i32GodEndTime;
                csFightPanel.m_i32GodCurrEndTime = csFightData.m_i32GodCurrEndTime;
                csFightPanel.m_i32GuardEndTime = csFightData.m_i32GodEndTime;
                // NORMAL fights read free revives from the level panel, or 0 when it is missing.
                // God fights start the boss HP from the fight data.
                switch (Game.Battle.type) {
                    case ZM_FIGHT_DATA_TYPE.NORMAL:
                        cs_level_panel levelPanel = Game.PlayerData.GetLevelNormalPanel((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex);
                        csFightPanel.FreeReviveTimes = levelPanel == null ? 0 : levelPanel.m_iFreeReviveTimes;
                        break;
                    case ZM_FIGHT_DATA_TYPE.GOD:
                    case ZM_FIGHT_DATA_TYPE.GODDESS:
                        csFightPanel.m_i32GodHp.Set(m_csStart.m_PlayerData.m_csFightData.m_i32GodHp);
                        break;
                }

                // InitMonster must run before m_pBossAI2 is sized, because it fills
                // m_SafeDataBossTotalNum.
                m_Monster = InitMonster(csTable, csFightData.m_i32MonsterDataNum.Get(),
                            csFightData.m_pcsFightMonster,
                            csFightData.m_i32MonsterBornNum.Get(),
                            csFightData.m_pcsFightMonsterBorn, 0);

                int i32TotalNum = m_SafeDataBossTotalNum.Get();
                if (m_blEnableMultiBoss && i32TotalNum > 0) {
                    m_pBossAI2 = new js_ai_role[i32TotalNum];
                    
                }
                m_Team = InitMonster(csTable, csFightData.m_i32TeamDataNum.Get(),
                            csFightData.m_pcsFightTeam,
                            csFightData.m_i32TeamBornNum.Get(),
                            csFightData.m_pcsFightTeamBorn, 1);
                
                 
               
                m_pRole = new GameObject[csFightData.m_pcsFightRole.Length];
                m_pRoleWeapon = new GameObject[csFightData.m_pcsFightRole.Length*2];
                m_pRoleHorseWeapon = new GameObject[csFightData.m_pcsFightRole.Length];
                m_pRoleFashionWeapon = new GameObject[csFightData.m_pcsFightRole.Length];


                // Skills load first. UpdateRoleFightData then fills the role, weapon, horse weapon
                // and fashion prefab arrays.
                InitRoleSkill(0, csFightData.m_pcsFightRole.Length, csFightData.m_pcsFightRole, csTable, csFightPanel);
                
                csCommon.UpdateRoleFightData(0, csFightData.m_pcsFightRole.Length, csFightData.m_pcsFightRole, m_pRole, m_pRoleWeapon, m_pRoleHorseWeapon, m_pRoleFashionWeapon);
                if (csFightData.m_pcsEnemyFightRole != null) {
                    m_pEnemyRole = new GameObject[csFightData.m_pcsEnemyFightRole.Length];
                    m_pEnemyRoleWeapon = new GameObject[csFightData.m_pcsEnemyFightRole.Length * 2];
                    m_pEnemyRoleHorseWeapon = new GameObject[csFightData.m_pcsEnemyFightRole.Length];
                    m_pEnemyRoleFashionWeapon = new GameObject[csFightData.m_pcsEnemyFightRole.Length];
                    InitRoleSkill(0, csFightData.m_pcsEnemyFightRole.Length, csFightData.m_pcsEnemyFightRole, csTable, csFightPanel);
                    csCommon.UpdateRoleFightData(0, csFightData.m_pcsEnemyFightRole.Length, csFightData.m_pcsEnemyFightRole, m_pEnemyRole, m_pEnemyRoleWeapon, m_pEnemyRoleHorseWeapon, m_pEnemyRoleFashionWeapon);
                    // With enemy roles present, the boss total becomes their count, so IsVictory
                    // needs that many boss deaths.
                    m_SafeDataBossTotalNum.Set(csFightData.m_pcsEnemyFightRole.Length);
                }
                // A chest whose prefab fails to load is logged and skipped. A chest is placed only
                // if its born point exists.
                if (csFightData.m_i32ChestDropNum > 0) {
                    m_pChest = new GameObject[csFightData.m_i32ChestDropNum];
                    m_pMeshChest = m_pChest;
                    for (int i = 0; i < csFightData.m_i32ChestDropNum; i++) {
                        string szChestPerfabName = csTable.GetChestPrefabName((uint)csFightData.m_pChestConfig[i].m_i32MonsterIndex);
                        m_pChest[i] = (GameObject)csCommon.LoadObject(cs_asset_bundle.m_BrokenableBundle, 
                            "prefabs/env/brokenable/", szChestPerfabName) as GameObject;
                        if (m_pChest[i] == null)
                        {
                            Debuger.Log(szChestPerfabName);
                            continue;
                        }
                        GameObject birthPoint = GameObject.Find(csFightData.m_pChestConfig[i].m_szBornPoint) as GameObject;
                        if (birthPoint) {
                            CreateChest(i, birthPoint, csFightData, csTable);
                        }
                    }
                }
                // Baseline checksum taken after setup; CheckCheat compares the fight data against
                // it.
                m_SafeDataCheckSum.Set(cCommon.GetFightDataCheckSum(csFightData));
                m_BattleUI.SetMonsterWaveNum(m_iBossWaveNum);
            }
            
            // Mesh mode bakes the enemy and team prefabs, while roles and chests keep their
            // prefabs. Otherwise the mesh arrays alias the loaded prefabs, which End relies on.
            if (m_blMesh != 0 && m_csStart) {
                m_MeshMonster = new GameObject[m_Monster.Length / 2];
                m_MeshBraker = new cs_mesh_braker[m_Monster.Length / 2];
                MeshBrake(csFightData, csFightData.m_pcsFightMonster, m_Monster, leftTopPoint, m_MeshMonster, m_MeshBraker, 0);
                if (m_Team != null) {
                    m_MeshTeam = new GameObject[m_Team.Length / 2];
                    m_MeshTeamBraker = new cs_mesh_braker[m_Team.Length / 2];
                    MeshBrake(csFightData, csFightData.m_pcsFightTeam, m_Team, leftTopPoint, m_MeshTeam, m_MeshTeamBraker, 0);
                }
                m_MeshRole = m_pRole;
                m_MeshEnemyRole = m_pEnemyRole;
                m_pMeshChest = m_pChest;
            } else {
                m_MeshMonster = m_Monster;
                m_MeshTeam = m_Team;
                m_MeshRole = m_pRole;
                m_MeshEnemyRole = m_pEnemyRole;
                m_pMeshChest = m_pChest;
            }
            // Guild fight setup. The flag statue and the capture effect are found, and server
            // times in seconds become frames, so 60 s gives 1800. The local player is on side 1
            // when its name appears in the enemy list.
            if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.GUILDFIGHT) {
                m_cGuildFight = new csGuildFight();
                m_blGuildFight = true;
                
                m_cGuildFight.m_FlagObject = GameObject.Find("lv_GH_diaoxiang");
                GameObject enterMiaoshaLightObj = csCommon.LoadObject(cs_asset_bundle.m_EffectBundle,
                    "prefabs/effect/", "Gh_duoqi") as GameObject;
                if (enterMiaoshaLightObj) {
                    m_cGuildFight.m_cEffect = new c_effect();
                    m_cGuildFight.m_cEffect.Init(enterMiaoshaLightObj, 0, false);
                    m_cGuildFight.m_cEffect.StopEffect();
                }
                m_cGuildFight.m_vjsSceneControl = this;
                m_cGuildFight.m_i32CaptureFrames = m_csStart.m_PlayerData.m_csServerConfig.m_iGVGOccupiedTime * 30;
                m_cGuildFight.m_i32GameFrames = m_csStart.m_PlayerData.m_csServerConfig.m_iGVGTime * 30;
                m_BattleUI.GVGOccupyingSucc(m_cGuildFight.m_i32Onwer, m_cGuildFight.m_i32CaptureFrames + m_Frames);
                if (m_jsMultiPlayerRoleAI2 != null) {
                    for (int i = 0; i < m_jsMultiPlayerRoleAI2.Length; i++) {
                        if (csFightData.m_pcsEnemyFightRole[i] == null) {
                            break;
                        }
                        if (csFightData.m_pcsEnemyFightRole[i].m_szName == m_csStart.m_PlayerData.m_szRoleName) {
                            m_i32TeamIndex = 1;
                            break;
                        }
                    }
                }
            }
            

            // Networked fights other than guild fights spawn every slot at born points named after
            // the first role's point with _1, _2 and so on. Guild fight roles appear through
            // PLAYER_ENTER instead. TEAMFIGHT roles start in auto fight.
            if (m_jsMultiPlayerRoleAI != null) {
                if (!m_blGuildFight) {
                    for (int i = 0; i < m_jsMultiPlayerRoleAI.Length; i++) {
                        GameObject bornPoint = GameObject.Find(csFightData.m_pcsFightRole[0].m_szRoleBornPoint + "_" + (i + 1)) as GameObject;
                        m_pVictoryPoint[i] = bornPoint;
                        CreateRole(i, bornPoint, csFightData, m_jsMultiPlayerRoleAI);
                        if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.TEAMFIGHT
                            && m_jsMultiPlayerRoleAI[i] != null) {
                            m_jsMultiPlayerRoleAI[i].ClickHandlerAutoFight();
                        }
                    }
                }
            } else {
                // Offline, the player spawns at its born point, and a second role prefab sets the
                // friend count to 1. Each enemy role spawns at the enemy born point and counts as
                // a boss spawned.
                if (m_MeshRole.Length > 0) {
                    CreateRole(0, leftTopPoint, csFightData, null);
                }
                if (m_MeshRole.Length > 1) {
                    m_jsRoleAI.m_i32FriendNum = 1;
                }
                if (m_MeshEnemyRole != null && m_MeshEnemyRole.Length > 0) {
                    for (int i = 0; i < m_MeshEnemyRole.Length; i++) {
                        CreateEnemyRole(i, rightBottomPoint, csFightData, null);
                        m_SafeDataBossNum.Set(m_SafeDataBossNum.Get() + 1);
                    }
                }    
            }
            

            // The panel starts from the player's current HP, MP, SP, combo and hit counters.
            if (csFightPanel != null && m_jsRoleAI != null) {
                cs_Int32[] pBaseAttr = m_jsRoleAI.m_Char.m_pBattleAttr;
                csFightPanel.m_i32MaxHp = m_jsRoleAI.m_Char.GetMaxHp();
                csFightPanel.m_i32Hp = m_jsRoleAI.m_Char.GetHp();
                csFightPanel.m_i32MaxMp = pBaseAttr[1].Get();
                csFightPanel.m_i32Mp = pBaseAttr[4].Get();
                csFightPanel.m_i32MaxSp = pBaseAttr[2].Get();
                csFightPanel.m_i32Sp = pBaseAttr[5].Get();
                csFightPanel.m_i32AttackCombMin = m_jsRoleAI.m_i32AttackCombNum.Get();
                csFightPanel.m_i32HittedMax = m_jsRoleAI.m_iHitted.Get();
            }

            // The step counter starts at 0. LateUpdate2 places the camera before the first update,
            // and the UI buttons are hooked to this controller last.
            m_Frames = 0;
            LateUpdate2();
            m_BattleUI.BattleUIInit(mSceneControl);
            m_BattleUI.ShowSpeedLine();

            m_BattleUI.skill1.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnClickSkill1));
            m_BattleUI.skill2.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnClickSkill2));
            m_BattleUI.skill3.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnClickSkill3));
            m_BattleUI.horseButton.GetComponent<ButtonCallBack>().callBackFunction = ClickHandlerHorse;
            m_BattleUI.comradeButton.GetComponent<ButtonCallBack>().callBackFunction = ClickHandlerFriend;
            m_BattleUI.BtnAutoFight.onClick.Add(new EventDelegate(ClickHandlerAutoFight));
        }

        /// <summary>
        /// Used while paused. It keeps names in place and the camera on the player, through
        /// LateUpdate2 when the player is met in either role list, without stepping anything.
        /// </summary>
        void NamePosUpdate() {
            if (m_pRoleArray != null) {
                for (int i = 0; i < m_pRoleArray.Count; i++) {
                    js_ai_role someScript = m_pRoleArray[i] as js_ai_role;
                    if (someScript == m_jsRoleAI) {
                        LateUpdate2();
                    }
                    someScript.UpdateNamePosition();
                }    
            }

            if (m_pRoleDeadArray != null) {
                for (int i = 0; i < (int)m_pRoleDeadArray.Count; i++)
                {
                    js_ai_role someScript = m_pRoleDeadArray[i] as js_ai_role;
                    if (someScript == m_jsRoleAI)
                    {
                        LateUpdate2();
                    }
                    someScript.UpdateNamePosition();
                }    
            }
            

            if (m_pMonsterArray != null) {
                for (int i = 0; i < m_pMonsterArray.Count; i++) {
                    js_ai_role someScript = m_pMonsterArray[i] as js_ai_role;
                    someScript.UpdateNamePosition();
                }    
            }
        }

        /// <summary>
        /// Invoked 1.5 s after a wave advances. The total is the last boss wave when bosses exist,
        /// else the wave count, and the shown number is waves done plus one. With a total of 5 and
        /// 4 done, the last-wave tip appears. Otherwise, endless-type modes add the starting wave
        /// offset to the number shown.
        /// </summary>
        public void ShowNextMonsterWave() {
            if (!m_blStartEnd) {
                int i32MonsterBornTotalNum = 0;
                int i32MonsterBornRemainNum = 0;
                cs_packet_fight_data csFightData = Game.PlayerData.m_csFightData;
                if (m_iBossWaveNum > 0)
                {
                    i32MonsterBornTotalNum = m_iBossWaveNum;
                }
                else
                {
                    i32MonsterBornTotalNum = csFightData.m_i32MonsterBornNum.Get();
                }
                i32MonsterBornRemainNum = m_SafeDataMonsterBornNum.Get() + 1;
                    if (i32MonsterBornRemainNum == i32MonsterBornTotalNum) {
                        PublicTipPanel.ShowRewardInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.last_evil_appear));
                    }
                    else {
                        if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.ENDLESS || Game.Battle.type == ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS || Game.Battle.type == ZM_FIGHT_DATA_TYPE.FAST) {
                            i32MonsterBornRemainNum += csFightData.m_i32EndlessStart;
                        }
                        PublicTipPanel.ShowRewardInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.evil_appear_wave, i32MonsterBornRemainNum.ToString()));
                    }
            }
        }

        /// <summary>
        /// Takes an orb from the HP store (type 0) or the MP store and places it at the drop point,
        /// turned fRotate degrees about the up axis. It then starts the orb toward vjsRole, the
        /// role that will receive i32Value, and adds it to the active list.
        /// </summary>
        private void HunAdd(js_ai_role vjsRole, int i32Type, int i32Value, Vector3 vPos, Quaternion vRotation, float fRotate) {
            js_hun vjsHun;
            if (i32Type == 0) {
                vjsHun = (js_hun)m_HunHpStore.Get();
            } else {
                vjsHun = (js_hun)m_HunMpStore.Get();
            }
            vjsHun.m_Effect.SetActive(true);
            vjsHun.m_Effect.transform.position = vPos;
            vjsHun.m_Effect.transform.rotation = vRotation;
            vjsHun.m_Effect.transform.Rotate(Vector3.up * fRotate);
            vjsHun.Init(vjsRole, m_Frames, i32Type, i32Value);

            m_pHunEffectArray.Add(vjsHun);
        }

        /// <summary>
        /// Drops orbs from a dead monster or chest toward its killer, or toward the player when no
        /// killer is recorded. Base attribute 7 is the drop index, with 65535 meaning no drop, and
        /// type 7 (chest) reads the chest drop table. Orbs fan out evenly with HP and MP
        /// alternating: 2 HP and 1 MP give HP at 0, MP at 120 and HP at 240 degrees. Offline, four
        /// fixed orbs go out 90 degrees apart.
        /// </summary>
        private void HunDrop(js_ai_role someScript, cs_packet_fight_data vcsFightData) {
            int i;
            float fBallDegree = 0;
            Vector3 vPos = someScript.m_vTransform.position;
            js_ai_role jsKiller = someScript.m_Killer;
            if (jsKiller == null)
                jsKiller = m_jsRoleAI;
            vPos.y = m_fHunPosY;
            if (m_csStart) {
                if (someScript.m_Char.m_pBaseAttr[7] != 65535) {
                    cs_fight_monster_drop csDrop;
                    if (someScript.m_Char.m_pBaseAttr[2] == 7) {
                        csDrop = vcsFightData.m_pcsFightChestDrop[someScript.m_Char.m_pBaseAttr[7]];
                    } else {
                        csDrop = vcsFightData.m_pcsFightMonsterDrop[someScript.m_Char.m_pBaseAttr[7]];
                    }
                    int i32BallNum = csDrop.m_i32HpBallNum + csDrop.m_i32MpBallNum;
                    if (i32BallNum > 0) {
                        fBallDegree = 360.0f / i32BallNum;
                    }
                    i = 0;
                    int j = 0;
                    while (i + j < i32BallNum) {
                        if (i < csDrop.m_i32HpBallNum) {
                            HunAdd(jsKiller, 0, csDrop.m_i32Hp, vPos, someScript.m_vTransform.rotation, (i + j) * fBallDegree);
                            i++;
                            EventWrapper.Dispatch(GameEvent.BattleRedSoulTrigger);
                        }
                        if (j < csDrop.m_i32MpBallNum) {
                            HunAdd(jsKiller, 1, csDrop.m_i32Mp, vPos, someScript.m_vTransform.rotation, (i + j) * fBallDegree);
                            j++;
                            EventWrapper.Dispatch(GameEvent.BattleBlueSoulTrigger);
                        }
                    }
                }
            } else {
                HunAdd(jsKiller, 1, 2, vPos, someScript.m_vTransform.rotation, 0);
                HunAdd(jsKiller, 0, 30, vPos, someScript.m_vTransform.rotation, 90);
                HunAdd(jsKiller, 1, 2, vPos, someScript.m_vTransform.rotation, 180);
                HunAdd(jsKiller, 0, 30, vPos, someScript.m_vTransform.rotation, 270);
            }
        }
        
        /// <summary>
        /// Moves every orb, and a StepProcess result of 0 leaves an orb alone this step. An orb
        /// within 0.3 units of its target (0.09 squared), or whose target is dead, is collected. It
        /// is removed (i-- keeps the index), parked far away, returned to its store, its value
        /// added to the target's HP or MP unless the target is dead, and the absorb effect played.
        /// Other orbs turn toward the target and advance.
        /// </summary>
        private void HunProcess() {
            int i;
            Vector3 vPos;
            js_hun someScript;
            js_ai_role dest;
            for (i = 0; i < m_pHunEffectArray.Count; i++) {
                someScript = m_pHunEffectArray[i] as js_hun;
                int result = someScript.StepProcess(m_Frames);
                if (result == 0)
                    continue;
                dest = someScript.m_jsRoleDest;
                vPos = dest.m_vTransform.position;
                vPos.y = m_fHunPosY;
                if (cCommon.DistanceSquareXZ(vPos, someScript.m_Effect.transform.position) < 0.09f
                    || dest.m_Char.m_pBaseAttr[3] == 10) {
                    m_pHunEffectArray.RemoveAt(i);
                    i--;
                    vPos = dest.m_vTransform.position;
                    vPos.y = m_fHunPosY;
                    someScript.m_Effect.transform.position = csCommon.m_Far;
                    someScript.m_Effect.SetActive(false);
                    if (someScript.m_i32Type == 0) {
                        m_HunHpStore.Set(someScript);
                        if (dest.m_Char.m_pBaseAttr[3] != 10)
                            dest.m_Char.ModifyHp(someScript.m_i32Value);
                        dest.m_pHunEffect2Array.PlayEffect(0, vPos,
                            dest.m_vTransform.rotation);
                    }
                    else {
                        m_HunMpStore.Set(someScript);
                        if (dest.m_Char.m_pBaseAttr[3] != 10)
                            dest.m_Char.ModifyMp(someScript.m_i32Value);
                        dest.m_pHunEffect2Array.PlayEffect(1, vPos,
                            dest.m_vTransform.rotation);
                    }
                } else {
                    cCommon.RotationToPoint(someScript.m_Effect.transform, vPos, m_HunRotationSpeed * 360);
                    someScript.m_Effect.transform.Translate(
                        someScript.m_Effect.transform.forward * m_HunMoveSpeed / 30f,
                        Space.World);
                }
            }

            // Absorb effects follow their role at orb height, for every networked role or for the
            // player alone.
            if (m_jsMultiPlayerRoleAI != null) {
                for (i = 0; i < m_jsMultiPlayerRoleAI.Length; i++) {
                    dest = m_jsMultiPlayerRoleAI[i];
                    if (dest == null) {
                        continue;
                    }
                    m_vTempVector3.x = dest.m_vTransform.position.x;
                    m_vTempVector3.y = m_fHunPosY;
                    m_vTempVector3.z = dest.m_vTransform.position.z;
                    dest.m_pHunEffect2Array.StepProcess(m_vTempVector3, dest.m_vTransform.rotation);
                }
            } else {
                m_vTempVector3.x = m_jsRoleAI.m_vTransform.position.x;
                m_vTempVector3.y = m_fHunPosY;
                m_vTempVector3.z = m_jsRoleAI.m_vTransform.position.z;
                
                m_jsRoleAI.m_pHunEffect2Array.StepProcess(
                    m_vTempVector3,
                    m_jsRoleAI.m_vTransform.rotation);    
            }
            
        }
        
        /// <summary>
        /// Translates the AI name from monster data; unknown names fall back to MONSTER_NORMAL.
        /// ROLE_NORMAL maps to ROLE_MANUAL, and BOSS_MOSHEN and BOSS_MOSHEN2 map to BOSS_GOD and
        /// BOSS_GOD2.
        /// </summary>
        AI_COMMAND_GENERATOR_ID GetAiCommandId(string vAiCommandId) {
            if (string.Compare(vAiCommandId, "BOSS_P01") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P01;
            }
            if (string.Compare(vAiCommandId, "BOSS_P02") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P02;
            }
            if (string.Compare(vAiCommandId, "BOSS_P03") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P03;
            }
            if (string.Compare(vAiCommandId, "BOSS_P04") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P04;
            }
            if (string.Compare(vAiCommandId, "BOSS_P05") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P05;
            }
            if (string.Compare(vAiCommandId, "BOSS_P06") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P06;
            }
            if (string.Compare(vAiCommandId, "BOSS_P07") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P07;
            }
            if (string.Compare(vAiCommandId, "BOSS_P08") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P08;
            }
            if (string.Compare(vAiCommandId, "BOSS_P09") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P09;
            }
            if (string.Compare(vAiCommandId, "BOSS_P10") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P10;
            }
            if (string.Compare(vAiCommandId, "BOSS_P11") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P11;
            }
            if (string.Compare(vAiCommandId, "BOSS_P12") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P12;
            }
            if (string.Compare(vAiCommandId, "BOSS_P13") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P13;
            }
            if (string.Compare(vAiCommandId, "BOSS_P14") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P14;
            }
            if (string.Compare(vAiCommandId, "BOSS_P15") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_P15;
            }
            if (string.Compare(vAiCommandId, "MONSTER_NORMAL") == 0) {
                return AI_COMMAND_GENERATOR_ID.MONSTER_NORMAL;
            }
            if (string.Compare(vAiCommandId, "MONSTER_HARD") == 0) {
                return AI_COMMAND_GENERATOR_ID.MONSTER_HARD;
            }
            if (string.Compare(vAiCommandId, "ROLE_NORMAL") == 0) {
                return AI_COMMAND_GENERATOR_ID.ROLE_MANUAL;
            }
            if (string.Compare(vAiCommandId, "BOSS_MOSHEN") == 0) {
                return AI_COMMAND_GENERATOR_ID.BOSS_GOD;
            }
            if (string.Compare(vAiCommandId, "BOSS_MOSHEN2") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.BOSS_GOD2;
            }
            if (string.Compare(vAiCommandId, "MONSTER_MC") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.MONSTER_MC;
            }
            if (string.Compare(vAiCommandId, "MONSTER_TEACH") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.MONSTER_TEACH;
            }
            if (string.Compare(vAiCommandId, "MONSTER_MSB") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.MONSTER_MSB;
            }
            if (string.Compare(vAiCommandId, "MONSTER_MSC") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.MONSTER_MSC;
            }
            if (string.Compare(vAiCommandId, "MONSTER_MSD") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.MONSTER_MSD;
            }
            if (string.Compare(vAiCommandId, "MONSTER_MSF") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.MONSTER_MSF;
            }
            if (string.Compare(vAiCommandId, "MONSTER_MSG") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.MONSTER_MSG;
            }
            if (string.Compare(vAiCommandId, "MONSTER_MSH") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.MONSTER_MSH;
            }
            if (string.Compare(vAiCommandId, "MONSTER_MSI") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.MONSTER_MSI;
            }
            if (string.Compare(vAiCommandId, "MONSTER_MSJ") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.MONSTER_MSJ;
            }
            if (string.Compare(vAiCommandId, "MONSTER_MSK") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.MONSTER_MSK;
            }
            if (string.Compare(vAiCommandId, "BOSS_PSH") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.BOSS_PSH;
            }
            if (string.Compare(vAiCommandId, "BOSS_TEACH") == 0)
            {
                return AI_COMMAND_GENERATOR_ID.BOSS_TEACH;
            }
            return AI_COMMAND_GENERATOR_ID.MONSTER_NORMAL;            
        }

        /// <summary>
        /// Tints monsters that carry orbs, with an HP drop taking priority over MP. Monsters
        /// without a drop (65535) and chests (type 7) are left alone, and the tint applies only
        /// when the material exposes _Color. Reading material gives the renderer its own material
        /// instance, so only this monster changes colour.
        /// </summary>
        private void MonsterSetColor(js_ai_role someScript, GameObject vMonsterInstance) {
            if (someScript.m_Char.m_pBaseAttr[7] != 65535 && someScript.m_Char.m_pBaseAttr[2] != 7) {
                cs_fight_monster_drop csDrop = m_csStart.m_PlayerData.m_csFightData.m_pcsFightMonsterDrop[someScript.m_Char.m_pBaseAttr[7]];
                SkinnedMeshRenderer skin;
                if (csDrop.m_i32HpBallNum > 0) {
                    skin = vMonsterInstance.GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
                    if (skin.material.HasProperty("_Color")) {
                        Color newColor = skin.material.color; 
                        newColor.r = 1f; //red 
                        newColor.g = 145.0f / 255.0f; //green 
                        newColor.b = 75.0f / 255.0f; //blue 
                        skin.material.color = newColor; 
                    }
                } else if (csDrop.m_i32MpBallNum > 0) {
                    skin = vMonsterInstance.GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
                    if (skin.material.HasProperty("_Color")) {
                        Color newColor = skin.material.color; 
                        newColor.r = 75.0f / 255.0f; //red 
                        newColor.g = 195.0f / 255.0f; //green 
                        newColor.b = 1f; //blue 
                        skin.material.color = newColor; 
                    }
                }
            }
            
        }

        /// <summary>
        /// Creates one queued monster on the side given by blTeam (0 enemy, 1 friendly team) and
        /// adds it to pMonsterArray. When the mesh prefab slot is empty, as for a boss skipped by
        /// MeshBrake, the skinned prefab at the same index in m_Monster is used.
        /// </summary>
        private void MonsterCreate(csBornControlBase vBornBase, 
                             GameObject[] pMonster, GameObject[] pDeadMonster, 
                             AI_ID u32AiId, CHAR_STATE_MACHINE_TYPE u32MachineType, AI_COMMAND_GENERATOR_ID i32AiCommandId,
                             cs_mesh_braker[] MeshBraker, ArrayList pMonsterArray, int blTeam) {
            uint u32Index = (uint)vBornBase.m_i32Index;
            int i32DropIndex = vBornBase.m_i32DropIndex;
            GameObject gameObject;
            if (pMonster[u32Index] != null) {
                gameObject = (GameObject)GameObject.Instantiate(pMonster[u32Index], vBornBase.m_BornPostion, vBornBase.m_BornRotation);    
                gameObject.name = pMonster[u32Index].name;
            } else {
                gameObject = (GameObject)GameObject.Instantiate(m_Monster[u32Index], vBornBase.m_BornPostion, vBornBase.m_BornRotation);
                gameObject.name = m_Monster[u32Index].name;
            }   
            SkinnedMeshRenderer skin = gameObject.GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
            if(skin)
            {
                if (m_csStart.m_csPlayer.m_PlayerData.m_GameSettings.m_blHighSpeed)
                    skin.castShadows = false;
                skin.receiveShadows = false;
            }

            js_ai_role vjsRole = new js_ai_role();
            if (MeshBraker != null) {
                vjsRole.Init(gameObject, u32AiId, u32MachineType, i32AiCommandId, u32Index,
                                     i32DropIndex, MeshBraker[u32Index], this, blTeam, null, m_Frames, 0);
            } else {
                vjsRole.Init(gameObject, u32AiId, u32MachineType, i32AiCommandId, u32Index,
                         i32DropIndex, null, this, blTeam, null, m_Frames, 0);
            }
            MonsterSetColor(vjsRole, gameObject);
            // Skinned mode only. Bosses and gods load their next stage prefab (name_1), and other
            // monsters take the dead prefab from slot n + index in the second half.
            if (pDeadMonster != null && m_blMesh == 0) {
                if (u32MachineType == CHAR_STATE_MACHINE_TYPE.MONSTER_BOSS || 
                    u32MachineType == CHAR_STATE_MACHINE_TYPE.MONSTER_GOD) {
                    vjsRole.m_NextStageObj = csCommon.LoadObject(cs_asset_bundle.m_MonsterBundle, 
                        "prefabs/char/fight/monster/", gameObject.name+"_1") as GameObject;
                } else {
                    vjsRole.m_DeadObj = pDeadMonster[pMonster.Length / 2 + u32Index];
                }
            }
        
            // Bosses get no floating HP bar. A friendly boss becomes the guarded target. An enemy
            // boss becomes the god AI and takes the first free portrait slot and, with multi-boss
            // tracking, the first free multi-boss slot.
            if (u32AiId == AI_ID.MONSTER_BOSS || u32AiId == AI_ID.MONSTER_GOD) {
                if (blTeam != 0) {
                    m_jsGuardAI = vjsRole;
                } else {
                    m_jsGodAI = vjsRole;
                    for (int i = 0; i < m_pBossAI.Length; i++) {
                        if (m_pBossAI[i] != null)
                            continue;
                        m_pBossAI[i] = m_jsGodAI;
                        break;
                    }

                    if (m_blEnableMultiBoss) {
                        for (int i = 0; i < m_pBossAI2.Length; i++) {
                            if (m_pBossAI2[i] != null)
                                continue;
                            m_pBossAI2[i] = m_jsGodAI;
                            break;
                        }
                    }
                }
            } else if (m_MonsterHp) {
                GameObject hpObj = m_MonsterHp;
                if (m_TeamHp != null) {
                    if (blTeam != 0) {
                        hpObj = m_TeamHp;
                    }
                }
                vjsRole.SetMonsterHp(GameObject.Instantiate(hpObj, gameObject.transform.position,
                    hpObj.transform.rotation) as GameObject);
            }
            pMonsterArray.Add(vjsRole);

            // Enemy monsters are on team 1 and raise the live counter that CheckCheat compares
            // with m_pMonsterArray.
            if (blTeam == 0) {
                vjsRole.m_i32TeamIndex = 1;
                m_SafeDataMonsterCount.Set(m_SafeDataMonsterCount.Get() + 1);
            }

            cCommon.SetCharSkin(CHAR_SKIN.NORMAL, gameObject);

            // A boss spawned below its stage threshold advances at once. Each replacement is
            // appended at the end, so the loop checks the newest entry until BossStageProcess
            // declines.
            for (;;) {
                vjsRole = pMonsterArray[pMonsterArray.Count - 1] as js_ai_role;
                if (!BossStageProcess(pMonsterArray, vjsRole, pMonsterArray.Count - 1, false)) {
                    break;
                }
            }

            // Damage samples go to enemies only. Sample 1 goes to the first enemy created. Sample
            // 2, which overrides sample 1 when both land on the same monster, goes to the first
            // boss or, in fights without boss waves, to a monster spawned during the last wave.
            if (m_BattleOperate != null && blTeam == 0) {
                if (!m_BattleOperate.blDamageSample1Used) {
                    vjsRole.m_pDamageSample = m_BattleOperate.m_pDamageSample1;
                    m_BattleOperate.blDamageSample1Used = true;
                }
                if (!m_BattleOperate.blDamageSample2Used) {
                    if (u32AiId == AI_ID.MONSTER_BOSS || u32AiId == AI_ID.MONSTER_GOD) {
                        vjsRole.m_pDamageSample = m_BattleOperate.m_pDamageSample2;
                        m_BattleOperate.blDamageSample2Used = true;
                    } else if (m_iBossWaveNum == 0 && m_csStart.m_PlayerData.m_csFightData.m_i32MonsterBornNum.Get() == m_SafeDataMonsterBornNum.Get() + 1) {
                        vjsRole.m_pDamageSample = m_BattleOperate.m_pDamageSample2;
                        m_BattleOperate.blDamageSample2Used = true;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces a boss stage with the next one at the same pose. The AI command id moves to the
        /// next enum value, so BOSS_P01 becomes BOSS_P02, and m_iState rises by 1. HP carries over
        /// but is kept at 1 or more, so the new stage is never born dead. The stage after it is
        /// looked up as the new name plus _1: boss, boss_1, boss_1_1.
        /// </summary>
        js_ai_role MonsterCreateNextStage(js_ai_role srcScript) {
            GameObject gameObject = (GameObject)GameObject.Instantiate(srcScript.m_NextStageObj, srcScript.m_vTransform.position, srcScript.m_vTransform.rotation);	
            gameObject.name = srcScript.m_NextStageObj.name;
            SkinnedMeshRenderer skin = gameObject.GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
            if(skin)
            {
                if (m_csStart.m_csPlayer.m_PlayerData.m_GameSettings.m_blHighSpeed)
                    skin.castShadows = false;
                skin.receiveShadows = false;
            }
            
            int i32Hp = srcScript.m_Char.GetHp();
            uint u32Index = (uint)srcScript.m_Char.m_pBaseAttr[0];
            js_ai_role vjsRole = new js_ai_role();
            vjsRole.Init(gameObject, 
                         srcScript.m_AiId, 
                         (CHAR_STATE_MACHINE_TYPE)srcScript.m_Char.m_pBaseAttr[2], 
                         srcScript.m_iAiCommandId + 1, 
                         u32Index, 
                         srcScript.m_Char.m_pBaseAttr[7],
                         null,
                         this,
                         0,
                         null,
                         m_Frames,
                         0);
            vjsRole.m_iState = srcScript.m_iState + 1;
            if (srcScript.m_AiId == AI_ID.MONSTER_BOSS || srcScript.m_AiId == AI_ID.MONSTER_GOD) {
                m_jsGodAI = vjsRole;
                // Takes over the slot held by the old stage, or the first empty one.
                for (int i = 0; i < m_pBossAI.Length; i++)
                {
                    if (m_pBossAI[i] != null && m_pBossAI[i] != srcScript)
                        continue;
                    m_pBossAI[i] = m_jsGodAI;
                    break;
                }

                if (m_blEnableMultiBoss) {
                    for (int i = 0; i < m_pBossAI2.Length; i++) {
                        if (m_pBossAI2[i] != null && m_pBossAI2[i] != srcScript)
                            continue;
                        m_pBossAI2[i] = m_jsGodAI;
                        break;
                    }
                }

            } else if (m_MonsterHp) {
                GameObject hpObj = m_MonsterHp;
                vjsRole.SetMonsterHp(GameObject.Instantiate(hpObj, gameObject.transform.position,
                    hpObj.transform.rotation) as GameObject);
            }
            vjsRole.m_NextStageObj = csCommon.LoadObject(cs_asset_bundle.m_MonsterBundle,
                "prefabs/char/fight/monster/", gameObject.name + "_1") as GameObject;
            if (i32Hp <= 0) {
                i32Hp = 1;
            }
            vjsRole.m_Char.SetHp(i32Hp);
            vjsRole.m_blHitted = srcScript.m_blHitted;
            vjsRole.m_i32TeamIndex = srcScript.m_i32TeamIndex;
            vjsRole.m_pDamageSample = srcScript.m_pDamageSample;
            cCommon.SetCharSkin(CHAR_SKIN.NORMAL, gameObject);
            return vjsRole;
        }

        /// <summary>
        /// Clamps only X and Z into the arena; Y is left as it is.
        /// </summary>
        void BorderClip(Transform vTransform) {
            if (vTransform == null)
                return;

            Vector3 temp = vTransform.position;
            if (vTransform.position.x < m_fBorderLeft) {
                temp.x = m_fBorderLeft;
            }
            if (vTransform.position.x > m_fBorderRight) {
                temp.x = m_fBorderRight;
            }
            if (vTransform.position.z < m_fBorderTop) {
                temp.z = m_fBorderTop;
            }
            if (vTransform.position.z > m_fBorderBottom) {
                temp.z = m_fBorderBottom;
            }
            vTransform.position = temp;
        }
        
        /// <summary>
        /// Queues due spawns from one wave, starting at config i32MonsterConfigNum, and returns
        /// where to resume. A config is due once its BornTime in seconds, times 30, has passed
        /// since the wave started; BornTime 2 waits 60 frames after iLastBornFrame. Configs are
        /// taken in order, so a later config never spawns before an earlier one.
        /// </summary>
        private int Born(cs_packet_fight_data vcsFightData, cs_fight_monster_born vcsFightMonsterBorn, int i32MonsterConfigNum,
                            cs_fight_monster[] vcsFightMonster, uint u32Type, int iLastBornFrame, csBornControl cBornControl,  GameObject[] pMonster) {
            GameObject bornPoint;
            AI_COMMAND_GENERATOR_ID u32CommandGeneratorId;
            int i32ConfigNum = vcsFightMonsterBorn.m_i32ConfigNum.Get();
       
            while (i32MonsterConfigNum < i32ConfigNum) {
                if (m_Frames - iLastBornFrame < vcsFightMonsterBorn.m_pConfig[i32MonsterConfigNum].m_i32BornTime * 30) {
                    return i32MonsterConfigNum;
                }

                bornPoint = (GameObject)GameObject.Find(vcsFightMonsterBorn.m_pConfig[i32MonsterConfigNum].m_szBornPoint);
                int i32MonsterIndex = vcsFightMonsterBorn.m_pConfig[i32MonsterConfigNum].m_i32MonsterIndex;
                int i32DropIndex = vcsFightMonsterBorn.m_pConfig[i32MonsterConfigNum].m_i32DropIndex;
                u32CommandGeneratorId = GetAiCommandId(vcsFightMonster[i32MonsterIndex].m_szAiName);


                // A type-2 boss sets the boss countdown to the born effect length minus 2, so
                // BattleBeforeBossCreated fires two frames before it appears.
                int blPortal = 1;
                if (vcsFightMonster[i32MonsterIndex].m_u32Type == 2
                    ) {
                    m_i32BossBornFrames = m_cBornControl.m_i32BornFrames - 2;
                }
                if (vcsFightMonster[i32MonsterIndex].m_u32Type == 3) {
                    blPortal = 0;
                }
                // The portal flag is finally taken from the prefab's m_blBornEffect, overriding
                // the type checks above it.
                js_role_config vJs = pMonster[i32MonsterIndex].GetComponent<js_role_config>();
                if (vJs.m_blBornEffect) {
                    blPortal = 1;
                } else {
                    blPortal = 0;
                }

                // The queue type adds the side offset, 0 for enemies and 1000 for the friendly
                // team. A team boss of type 2 is therefore 1002, and the guarded target (type 4)
                // is 1004.
                int i32Type = (int)(vcsFightMonster[i32MonsterIndex].m_u32Type + u32Type);
                
                cBornControl.Add(bornPoint.transform.position, bornPoint.transform.rotation, m_Frames, i32Type,
                                        u32CommandGeneratorId, i32MonsterIndex, i32DropIndex, blPortal);
                                   
                i32MonsterConfigNum++;
                if (i32Type == 1004) {
                    mGuardTransformCamera = bornPoint.transform;
                }
            }
            return i32MonsterConfigNum;
        }

        /// <summary>
        /// Returns 1 on defeat. In guild fights that is when the capture timer or the game timer is
        /// 0 and the local side does not own the flag. In multiplayer it is only when every present
        /// role is dead. Offline HORSE_ENDLESS loses when riding with base attribute 4 at 4. Other
        /// offline modes lose when the player is dead or every friendly boss (at least one) is
        /// dead.
        /// </summary>
        private int IsFailed() {
            int i;
            if (m_blGuildFight) {
                if (m_cGuildFight.m_i32CaptureFrames == 0 ||
                    m_cGuildFight.m_i32GameFrames == 0) {
                    if (m_i32TeamIndex != m_cGuildFight.m_i32Onwer) {
                        return 1;
                    }
                }
                return 0;
            }
            
            if (m_jsMultiPlayerRoleAI != null) {
                for (i = 0; i < m_jsMultiPlayerRoleAI.Length; i++) {
                    if (m_jsMultiPlayerRoleAI[i] == null) {
                        continue;
                    }
                    if (m_jsMultiPlayerRoleAI[i].m_Char.m_pBaseAttr[3] != 10) {
                        return 0;
                    }
                }
                return 1;
            } else {
                if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS) {
                    if (m_jsRoleAI.m_Char.m_pBaseAttr[3] == 9 && m_jsRoleAI.m_Char.m_pBaseAttr[4] == 4) {
                        return 1;
                    }
                } else if (m_jsRoleAI.m_Char.m_pBaseAttr[3] == 10 || (m_fFriendBossDeadNum > 0 && m_fFriendBossDeadNum == m_fFriendBossTotalNum)) {
                    return 1;
                }
            }
            

            return 0;
        }
        
        /// <summary>
        /// Returns 1 on victory. Guild fights mirror IsFailed with the local side owning the flag.
        /// Otherwise, without bosses the fight is won once the wave counter reaches the wave count
        /// and no monster is alive. With bosses it is won when all of them are dead, for example a
        /// total of 2 and 2 dead.
        /// </summary>
        private int IsVictory(cs_packet_fight_data vcsFightData) {
            
            if (m_blGuildFight) {
                if (m_cGuildFight.m_i32CaptureFrames == 0 ||
                    m_cGuildFight.m_i32GameFrames == 0) {
                    if (m_i32TeamIndex == m_cGuildFight.m_i32Onwer) {
                        return 1;
                    }
                }
                return 0;
            }
           
            int iBossTotalNum = m_SafeDataBossTotalNum.Get();
            int iBossDeadNum = m_SafeDataBossDeadNum.Get();
            if ((iBossTotalNum == 0 && m_SafeDataMonsterBornNum.Get() >= vcsFightData.m_i32MonsterBornNum.Get() && m_pMonsterArray.Count == 0) || 
                (iBossDeadNum > 0 && iBossDeadNum == iBossTotalNum)) { 
                return 1;
            }
            
            return 0;
        }

        /// <summary>
        /// Per-slot flags, so a death animation starts only once in networked fights outside guild
        /// fights.
        /// </summary>
        private bool[] m_pblDead;
        private bool[] m_pblDead2;
        /// <summary>
        /// Death handling for one networked role. Guild fights use a revive countdown. The first
        /// dead step plays the death animation and sets the countdown to the server's revive time
        /// for side 0 or side 1, times 30; 5 s gives 150, and 149 after this same step. At 1 the
        /// role revives at vBornstring plus the list index + 1, wrapped past 20. The countdown
        /// drops by 1 each step.
        /// </summary>
        void MultiPlayerDeadProcess(js_ai_role[] jsMultiPlayerRoleAI, js_ai_role someScript, bool[] pblDead, int i32Index, string vBornstring) {
            if (someScript.m_Char.m_pBaseAttr[3] == 10) {
                if (m_blGuildFight) {
                    if (someScript.m_i32ResurrectionFrame == 0) {
                        someScript.AnimationSetWrapMode("dead", WrapMode.Once);
                        someScript.AnimationPlay("dead");
                        if (someScript.m_i32TeamIndex == 0) {
                            someScript.m_i32ResurrectionFrame = Game.PlayerData.m_csServerConfig.m_iGVGDefenderRevive * 30;
                        } else {
                            someScript.m_i32ResurrectionFrame = Game.PlayerData.m_csServerConfig.m_iGVGAttackerRevive * 30;
                        }
                        // The kill counter rises when the player was the killer. The player's own
                        // death opens the countdown panel (only while the fight result is
                        // negative) and hides the capture slider.
                        if (m_jsRoleAI == someScript.m_Killer) {
                            m_BattleUI.SetGVGKillNum();
                        } else if (m_jsRoleAI == someScript) {
                            if (Game.PlayerData.m_csFightResult.m_i32FightResult.Get() < 0)
                            GameUI.OpenPanel<int>("gvg_dead", someScript.m_i32ResurrectionFrame);
                            m_BattleUI.SetGVGOccupyingSlider(false, -1);
                        }
                    } else if (someScript.m_i32ResurrectionFrame == 1) {
                        GameObject bornPoint;
                        int i32BornPointId = i32Index+1;
                        if (i32BornPointId > 20)
                            i32BornPointId -= 20;
                        bornPoint = (GameObject)GameObject.Find(vBornstring + i32BornPointId);
                        someScript.SetResurrection(0, bornPoint.transform);
                        if (m_jsRoleAI == someScript) {
                            EventWrapper.Dispatch(GameEvent.CloseGVGDeadPanel);
                        }
                    } 
                    someScript.m_i32ResurrectionFrame--;
                    if (m_jsRoleAI == someScript && someScript.m_i32ResurrectionFrame > 0) {
                        EventWrapper.Dispatch<int>(GameEvent.UpdateGVGDeadCountdown, someScript.m_i32ResurrectionFrame);
                    }
                } else {
                    if (!pblDead[i32Index]) {
                        someScript.AnimationSetWrapMode("dead", WrapMode.Once);
                        someScript.AnimationPlay("dead");
                        pblDead[i32Index] = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Replaces a boss (type 2 or 3) with its next stage once its HP falls to its config's
        /// fraction of max; a max of 1000 at 0.5 switches at 500 or less. The new stage is appended
        /// and the old entry removed, so callers must re-examine the index after a true result.
        /// With blEvent, stages 2 and 3 raise their phase events.
        /// </summary>
        public bool BossStageProcess(ArrayList pMonsterArray, js_ai_role someScript, int i32Index, bool blEvent) {
            if (someScript.m_Char.m_pBaseAttr[2] == 2 || someScript.m_Char.m_pBaseAttr[2] == 3) {
                if (someScript.m_NextStageObj != null && someScript.m_Char.GetHp() <= someScript.m_Char.GetMaxHp() * someScript.m_jsRoleConfig.m_fBossEnhanceHpProb) {
                    js_ai_role newScript = MonsterCreateNextStage(someScript);
                    someScript.UnInit();
                    pMonsterArray.RemoveAt(i32Index);
                    pMonsterArray.Add(newScript);
                    someScript = newScript;
                    if (blEvent) {
                        switch (someScript.m_iState) {
                            case 2:
                                EventWrapper.Dispatch(GameEvent.BattleBossPhase2);
                                break;
                            case 3:
                                EventWrapper.Dispatch(GameEvent.BattleBossPhase3);
                                break;
                            default:
                                break;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes 1 into the fight result's hook or modified-data flag in six cases: the hook flag
        /// is set; the fight data checksum differs from the baseline (re-taken first when the data
        /// was marked updated); the server config checksum differs from the stored one; the modify
        /// flag is set; the frame counter read back differs from what was written; or the live
        /// monster count differs from m_SafeDataMonsterCount.
        /// </summary>
        private void CheckCheat(int i32Frames, cs_fight_result vcsFightResult) {
            if (m_SafeDataHookFlag.Get() != 0) {
                vcsFightResult.m_i32CheatFlagHook = 1;
            }
            
            if (m_csStart.m_PlayerData.m_csFightData.m_blUpdate) {
                m_SafeDataCheckSum.Set(cCommon.GetFightDataCheckSum(m_csStart.m_PlayerData.m_csFightData));
                m_csStart.m_PlayerData.m_csFightData.m_blUpdate = false;
            }
            if (m_SafeDataCheckSum.Get() != cCommon.GetFightDataCheckSum(m_csStart.m_PlayerData.m_csFightData)) {
                vcsFightResult.m_i32CheatFlagModifyData = 1;
            }

            if (m_csStart.m_PlayerData.m_SafeDataServerConfig.Get() != cCommon.GetServerConfigCheckSum(m_csStart.m_PlayerData.m_csServerConfig)) {
                vcsFightResult.m_i32CheatFlagModifyData = 1;
            }
            
            if (m_SafeDataModifyFlag.Get() != 0) {
                vcsFightResult.m_i32CheatFlagModifyData = 1;
            }
            
            m_SafeDataLastCheckFrames.Set(i32Frames);
            if (m_SafeDataLastCheckFrames.Get() != i32Frames) {
                vcsFightResult.m_i32CheatFlagHook = 1;
            }
            if (m_pMonsterArray.Count != m_SafeDataMonsterCount.Get())
                vcsFightResult.m_i32CheatFlagModifyData = 1;
        }
        
        /// <summary>
        /// Fills the fight result for the server. Damage is the starting boss HP minus the panel's
        /// current boss HP. The wave is waves done plus one, capped at the wave count, so 5 done of
        /// 5 gives 5, and endless-type modes add the starting wave offset. The checksum sums the
        /// six fields plus the seed's low three bits, so seed 13 adds 5. The player's battle report
        /// then receives its final state.
        /// </summary>
        private void UpdateFightResult(int i32FightResult) {
            if (m_blGuildFight) {
                SendMultiPlayerKillCount();
            }
            cs_fight_result csFightResult = m_csStart.m_PlayerData.m_csFightResult;
            CheckCheat(m_Frames, csFightResult);
            if (m_SafeDataLastCheckFrames.Get() != m_Frames) {
                csFightResult.m_i32CheatFlagHook = 1;
            }
            csFightResult.m_i32FightResult.Set(i32FightResult);

            csFightResult.m_i32AttackCombNum.Set(m_jsRoleAI.m_i32AttackCombNum.Get());
            csFightResult.m_i32Hitted.Set(m_jsRoleAI.m_iHitted.Get());
            cs_packet_fight_data csFightData = m_csStart.m_PlayerData.m_csFightData;
            cs_fight_panel csFightPanel = m_csStart.m_PlayerData.GetFightPanel();
            csFightResult.m_i32Damage.Set(csFightData.m_i32GodHp - csFightPanel.m_i32GodHp.Get());

            int i32WaveNum = m_SafeDataMonsterBornNum.Get() + 1;
            if (i32WaveNum > csFightData.m_i32MonsterBornNum.Get()) {
                i32WaveNum = csFightData.m_i32MonsterBornNum.Get();
            }
            if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.ENDLESS || Game.Battle.type == ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS || Game.Battle.type == ZM_FIGHT_DATA_TYPE.FAST) {
                i32WaveNum += csFightData.m_i32EndlessStart;
            }
            csFightResult.m_i32WaveNum.Set(i32WaveNum);

            csFightResult.m_i32Frames.Set(BattleDataInfo.m_iFightFrames);
            csFightResult.m_i32CheckSum = 
                csFightResult.m_i32FightResult.Get() +
                csFightResult.m_i32AttackCombNum.Get() +
                csFightResult.m_i32Hitted.Get() +
                csFightResult.m_i32Damage.Get() +
                csFightResult.m_i32WaveNum.Get() + 
                csFightResult.m_i32Frames.Get() + 
                ((int)m_csStart.m_PlayerData.m_csFightData.m_u32RandomSeed & 7);

            if (m_jsRoleAI != null && m_jsRoleAI.m_BattleOperate != null && m_jsRoleAI.m_Char != null) {
                cs_c_battle_operate csBattleOperate = m_jsRoleAI.m_BattleOperate;
                csBattleOperate.m_u32HpRemain = (uint)m_jsRoleAI.m_Char.GetHp();
                csBattleOperate.m_u32MpRemain = (uint)m_jsRoleAI.m_Char.GetMp();
                csBattleOperate.m_u32SpRemain = (uint)m_jsRoleAI.m_Char.GetSp();
                csBattleOperate.m_fMoveTotal = m_jsRoleAI.m_fMove;
                cs_c_battle_role_base csRoleBase = csBattleOperate.m_RoleBase;

                if (m_jsRoleAI.m_pcSkillCombSystem != null) {
                    csSkillCombSystem[] CombSystem = m_jsRoleAI.m_pcSkillCombSystem;
                    // Only the first two skill comb systems are recorded; the special attack fills
                    // slot 2.
                    for (int i = 0; i < CombSystem.Length && i < 2; i++) {
                        if (CombSystem[i] == null)
                            continue;
                        if (CombSystem[i].m_pcsSkillData == null)
                            continue;
                        if (CombSystem[i].m_pcsSkillData[0] == null)
                            continue;
                        csRoleBase.m_pu32RoleSkillId[i] = CombSystem[i].m_pcsSkillData[0].m_u32Id;
                        csRoleBase.m_pu32RoleSkillCd[i] = (uint)CombSystem[i].m_pcsSkillData[0].m_i32CoolDown.Get();
                    }    
                    csSkillCombSystem CombSystem2 = m_jsRoleAI.m_cSpecialAttackCombSystem;
                    if (CombSystem2 != null) {
                        if (CombSystem2.m_pcsSkillData != null) {
                            if (CombSystem2.m_pcsSkillData[0] != null) {
                                csRoleBase.m_pu32RoleSkillId[2] = CombSystem2.m_pcsSkillData[0].m_u32Id;
                                csRoleBase.m_pu32RoleSkillCd[2] = (uint)CombSystem2.m_pcsSkillData[0].m_i32CoolDown.Get();
                            }
                        }
                    }
                }

                csRoleBase.m_u32RoleAttackMax = (uint)m_jsRoleAI.m_Char.GetAttackMax();
                csRoleBase.m_u32RoleAttackMin = (uint)m_jsRoleAI.m_Char.GetAttackMin();
                csRoleBase.m_u32RoleHp = (uint)m_jsRoleAI.m_Char.GetMaxHp();
                csRoleBase.m_u32RoleDefense = (uint)m_jsRoleAI.m_Char.GetDefense();
                csRoleBase.m_u32RoleMp = (uint)m_jsRoleAI.m_Char.GetMaxMp();
                csRoleBase.m_u32RoleSp = (uint)m_jsRoleAI.m_Char.GetMaxSp();
                csRoleBase.m_u32RoleCriLevel = (uint)m_jsRoleAI.m_Char.GetCritLevel();
                csRoleBase.m_u32RoleCriDamage = (uint)m_jsRoleAI.m_Char.GetCritDamage();
                csRoleBase.m_u32RoleMoveSpeed = (uint) (m_jsRoleAI.m_fRunSpeed * 100);


                // A minimum left at 0 takes the maximum, so a report that saw only one attack
                // value has min equal to max.
                if (csBattleOperate.m_MonsterAi.m_u32BossAttackMin == 0) {
                    csBattleOperate.m_MonsterAi.m_u32BossAttackMin = csBattleOperate.m_MonsterAi.m_u32BossAttackMax;
                }
                if (csBattleOperate.m_BossAi.m_u32BossAttackMin == 0) {
                    csBattleOperate.m_BossAi.m_u32BossAttackMin = csBattleOperate.m_BossAi.m_u32BossAttackMax;
                }

                if (m_blGuildFight) {
                    csBattleOperate.m_blGuildFight = 1;
                    csBattleOperate.m_i32CaptureFrames = m_cGuildFight.m_i32CaptureFrames;
                    csBattleOperate.m_i32GameFrames = m_cGuildFight.m_i32GameFrames;
                    csBattleOperate.m_i32TeamIndex = m_i32TeamIndex;
                    csBattleOperate.m_i32Onwer = m_cGuildFight.m_i32Onwer;
                } else {
                    csBattleOperate.m_blGuildFight = 0;
                    csBattleOperate.m_i32BossTotalNum = m_SafeDataBossTotalNum.Get();
                    csBattleOperate.m_i32BossDeadNum = m_SafeDataBossDeadNum.Get();
                    csBattleOperate.m_i32MonsterBornNum = m_SafeDataMonsterBornNum.Get();
                    
                    csBattleOperate.m_i32MonsterTotalNum = csFightData.m_i32MonsterBornNum.Get();
                    csBattleOperate.m_i32MonsterCurrentNum = m_pMonsterArray.Count;
                }
            }
        }

        /// <summary>
        /// The result is filled before the reward request goes out, so the packet carries it.
        /// </summary>
        public void RequestBattleReward(int iResult) {
            UpdateFightResult(iResult);
            Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT_GET_REWARD);
            
        }

        /// <summary>
        /// Friendly-team bosses spawned, expected and dead. IsFailed reports defeat when every
        /// expected friendly boss is dead.
        /// </summary>
        private int m_fFriendBossNum;
        private int m_fFriendBossTotalNum;
        private int m_fFriendBossDeadNum;
        /// <summary>
        /// Where roles stand in RoleWin, one per friendly role.
        /// </summary>
        private GameObject[] m_pVictoryPoint;
        public cs_start m_csStart;
        public int m_i32VictoryState;
        /// <summary>
        /// Networked roles by player index. The friendly team is here and the enemy team in
        /// m_jsMultiPlayerRoleAI2, which is null when there is no enemy team.
        /// </summary>
        private js_ai_role[] m_jsMultiPlayerRoleAI;
        private Transform[] m_vpMultiPlayerTransformCamera;
        private Transform[] m_vpMultiPlayerHorseTransformCamera;
        private js_ai_role[] m_jsMultiPlayerRoleAI2;
        private int i32UpdateManager;

        public js_collide_config m_jsCollideConfig;
        public Vector2[] m_CollideBorder;
        public Vector3[] m_CollideList;
        
        /// <summary>
        /// One logic step. It runs the integrity check, guild fight upkeep and wave queueing, then
        /// drains the born queues into actors. It steps and sorts friendly actors, chests and
        /// monsters, moves orbs, and updates the panel with the win/lose check before clamping
        /// roles to the borders. It returns at once after End.
        /// </summary>
        void StepProcess() {
            if (m_blEnd)
                return;
            int i;

            // Every 64 steps (frames 0, 64, 128 and so on) the fight is checked. Any flag value
            // other than 111 ends the fight and reports result 0.
            if ((m_Frames & 63) == 0) {
                CheckCheat(m_Frames, Game.PlayerData.m_csFightResult);
                if (Game.PlayerData.m_csFightResult.m_i32CheatFlagModifyData != 111 ||
                    Game.PlayerData.m_csFightResult.m_i32CheatFlagHook != 111) {
                    m_blStartEnd = true;
                    m_EndFrame = m_Frames;
                    CloseAudio();
                    if (m_blByNet != 0) {
                        m_fStartTime = Time.timeSinceLevelLoad - m_fSecondsPerFrame;
                    }
                    UpdateFightResult(0);
                }
            }
            cs_packet_fight_data g_csFightData = null;
            if (m_csStart) {
                g_csFightData = m_csStart.m_PlayerData.m_csFightData;
            }
            if (m_blGuildFight) {
                m_cGuildFight.StepProcess();
                // Kill and death counts go out at frames 1, 1025, 2049 and so on; the first call
                // only allocates the arrays.
                if (((m_Frames - 1) & 1023) == 0) {
                    SendMultiPlayerKillCount();
                }
            }

            if (!m_blStartEnd) {
                    // The friendly-team wave advances once all its configs are queued, no born
                    // effect is pending and at most one friendly actor remains.
                    if (m_csStart) {
                        cs_fight_monster_born fightMonsterBorn = null;
                        int i32CurrTeamBornNum = m_SafeDataTeamBornNum.Get();
                        if (i32CurrTeamBornNum < g_csFightData.m_i32TeamBornNum.Get())
                        {
                            int i32CurrTeamConfigNum = m_SafeDataTeamConfigNum.Get();
                            fightMonsterBorn = g_csFightData.m_pcsFightTeamBorn[i32CurrTeamBornNum];
                            i32CurrTeamConfigNum = Born(g_csFightData, fightMonsterBorn, i32CurrTeamConfigNum,
                                    g_csFightData.m_pcsFightTeam, 1000, m_iLastTeamBornFrame, m_cTeamBornControl, m_MeshTeam);
                            if (i32CurrTeamConfigNum == fightMonsterBorn.m_i32ConfigNum.Get() && m_cTeamBornControl.m_i32EffectNum == 0 && m_pRoleArray.Count <= 1)
                            {
                                i32CurrTeamBornNum++;
                                m_SafeDataTeamBornNum.Set(i32CurrTeamBornNum);
                                i32CurrTeamConfigNum = 0;
                                m_iLastTeamBornFrame = m_Frames;
                            }
                            m_SafeDataTeamConfigNum.Set(i32CurrTeamConfigNum);
                        }

                        int i32CurrBornNum = m_SafeDataMonsterBornNum.Get();
                        if (i32CurrBornNum < g_csFightData.m_i32MonsterBornNum.Get()) {
                            int i32CurrConfigNum = m_SafeDataMonsterConfigNum.Get();
                        
                        
                            fightMonsterBorn = g_csFightData.m_pcsFightMonsterBorn[i32CurrBornNum];
                            i32CurrConfigNum = Born(g_csFightData, fightMonsterBorn, i32CurrConfigNum,
                                    g_csFightData.m_pcsFightMonster, 0, m_iLastBornFrame, m_cBornControl, m_MeshMonster);
                            // The enemy wave advances when its configs are queued, born effects
                            // are done and no more monsters are alive than living bosses, so
                            // living bosses do not hold the next wave back. Guard and endless-type
                            // modes use 0 here, so every monster must die first.
                            int SafeDataBossNum = m_SafeDataBossNum.Get() - m_SafeDataBossDeadNum.Get();
                            if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.GUARD || Game.Battle.type == ZM_FIGHT_DATA_TYPE.QIN_GUARD || Game.Battle.type == ZM_FIGHT_DATA_TYPE.ENDLESS || Game.Battle.type == ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS || Game.Battle.type == ZM_FIGHT_DATA_TYPE.FAST) {
                                SafeDataBossNum = 0;
                            }
                            if (i32CurrConfigNum == fightMonsterBorn.m_i32ConfigNum.Get() 
                                && m_cBornControl.m_i32EffectNum == 0 
                                && m_pMonsterArray.Count <= SafeDataBossNum)
                            {
                                i32CurrBornNum++;
                                m_SafeDataMonsterBornNum.Set(i32CurrBornNum);
                                // The next-wave tip is scheduled 1.5 s later on the scene
                                // component, and only when more waves follow. Endless modes also
                                // show the reward info with the offset wave number.
                                if (Game.Battle.type == (ZM_FIGHT_DATA_TYPE)ZM_FIGHT_DATA_TYPE.NORMAL || Game.Battle.type == ZM_FIGHT_DATA_TYPE.ELITE || Game.Battle.type == ZM_FIGHT_DATA_TYPE.TEAMFIGHT)
                                {
                                    if (m_iBossWaveNum > 0)
                                    {
                                        if (i32CurrBornNum < m_iBossWaveNum)
                                        {
                                            mSceneControl.Invoke("ShowNextMonsterWave", 1.5f);
                                        }
                                    }
                                    else if (i32CurrBornNum < g_csFightData.m_i32MonsterBornNum.Get())
                                    {
                                        mSceneControl.Invoke("ShowNextMonsterWave", 1.5f);
                                    }
                                }
                                else if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.GUARD || Game.Battle.type == ZM_FIGHT_DATA_TYPE.QIN_GUARD || Game.Battle.type == ZM_FIGHT_DATA_TYPE.FAST)
                                {
                                    if (i32CurrBornNum < g_csFightData.m_i32MonsterBornNum.Get())
                                    {
                                        mSceneControl.Invoke("ShowNextMonsterWave", 1.5f);
                                    }
                                }
                                else if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.ENDLESS || Game.Battle.type == ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS)
                                {
                                    if (i32CurrBornNum < g_csFightData.m_i32MonsterBornNum.Get())
                                    {
                                        PublicTipPanel.ShowRewardInfo(Game.Battle.type, i32CurrBornNum + g_csFightData.m_i32EndlessStart);
                                        mSceneControl.Invoke("ShowNextMonsterWave", 1.5f);
                                    }
                                }
                                
                                // The next wave starts at its first config, with delays measured
                                // from this frame.
                                i32CurrConfigNum = 0;
                                m_iLastBornFrame = m_Frames;
                            }
                            m_SafeDataMonsterConfigNum.Set(i32CurrConfigNum);
                        }

                        // A friend call spawns role 1 at the player's position once.
                        if (m_MeshRole.Length > 1 && m_CallFriend > 0) {
                            CreateRole(1, m_jsRoleAI.m_vTransform.gameObject, g_csFightData, null);
                            m_CallFriend = 0;
                        }
                    } else {
                        // Offline test spawning: at most 10 alive and 10 in total, more than 30
                        // frames apart, at a random point from BornPoint_01 to BornPoint_04.
                        if (m_pMonsterArray.Count < 10 && (m_Frames - m_iLastBornFrame) > 30 
                            && m_MeshMonster.Length > 0 && m_MonsterNumCreated < 10) {
                            //monster auto born
                            uint u32BornPosIndex = (uint)(m_Random.GetRandom(4) + 1);
                            GameObject born;
                            born = (GameObject)GameObject.Find("BornPoint_0" + u32BornPosIndex);
                            m_cBornControl.Add(born.transform.position, born.transform.rotation, m_Frames, 0,
                                                    AI_COMMAND_GENERATOR_ID.MONSTER_NORMAL,
                                                    m_Random.GetRandom(m_MeshMonster.Length), //Random which monster
                                                    0,
                                                    1);
                            m_iLastBornFrame = m_Frames;
                            m_MonsterNumCreated++;
                        }
                    }
                
                // Drains every friendly-team spawn due this frame. Types 1002 and 1004 create
                // friendly bosses, and 1004 is the guarded target.
                csBornControlBase pBornBase = null;
                while (true) {
                    pBornBase = m_cTeamBornControl.Get(m_Frames);
                    if (pBornBase != null) {
                        if (pBornBase.m_i32Type == 1000) {
                            MonsterCreate(pBornBase, m_MeshTeam, m_Team, AI_ID.MONSTER_NORMAL, 
                                CHAR_STATE_MACHINE_TYPE.MONSTER, pBornBase.m_iAiCommondId, m_MeshTeamBraker, m_pRoleArray, 1);
                        } else if (pBornBase.m_i32Type == 1001) {
                            MonsterCreate(pBornBase, m_MeshTeam, m_Team, AI_ID.MONSTER_NORMAL, 
                                CHAR_STATE_MACHINE_TYPE.MONSTER_ELITE, pBornBase.m_iAiCommondId, m_MeshTeamBraker, m_pRoleArray, 1);
                        } else if (pBornBase.m_i32Type == 1002) {
                            if (m_csStart) {
                                MonsterCreate(pBornBase, m_MeshTeam, m_Team, AI_ID.MONSTER_BOSS, 
                                    CHAR_STATE_MACHINE_TYPE.MONSTER_BOSS, pBornBase.m_iAiCommondId, m_MeshTeamBraker, m_pRoleArray, 1);
                            }
                            m_fFriendBossNum++;
                        } else if (pBornBase.m_i32Type == 1004) {
                            if (m_csStart) {
                                MonsterCreate(pBornBase, m_MeshTeam, m_Team, AI_ID.MONSTER_BOSS, 
                                    CHAR_STATE_MACHINE_TYPE.MONSTER_BOSS, pBornBase.m_iAiCommondId, m_MeshTeamBraker, m_pRoleArray, 1);
                            }
                            m_fFriendBossNum++;
                        }
                        
                        m_cTeamBornControl.Delete();
                        pBornBase = null;
                    } else {
                        break;
                    }
                }

                // Drains enemy spawns due this frame: 0 and 5 are normal, 1 elite, 2 boss (also
                // playing boss_broken) and 3 god. Bosses and gods count toward m_SafeDataBossNum
                // and the report's boss count.
                while (true) {
                    pBornBase = m_cBornControl.Get(m_Frames);
                    if (pBornBase != null) { 
                        if (pBornBase.m_i32Type == 0) {
                            MonsterCreate(pBornBase, m_MeshMonster, m_Monster, AI_ID.MONSTER_NORMAL, 
                                CHAR_STATE_MACHINE_TYPE.MONSTER, pBornBase.m_iAiCommondId, m_MeshBraker, m_pMonsterArray, 0);
                            if (m_BattleOperate != null) {
                                m_BattleOperate.m_u32MonsterBornCount++;
                            }
                        } else if (pBornBase.m_i32Type == 1) {
                            MonsterCreate(pBornBase, m_MeshMonster, m_Monster, AI_ID.MONSTER_NORMAL, 
                                CHAR_STATE_MACHINE_TYPE.MONSTER_ELITE, pBornBase.m_iAiCommondId, m_MeshBraker, m_pMonsterArray, 0);
                            if (m_BattleOperate != null) {
                                m_BattleOperate.m_u32MonsterBornCount++;
                            }
                        } else if (pBornBase.m_i32Type == 2) {
                            if (m_csStart) {
                                MonsterCreate(pBornBase, m_MeshMonster, m_Monster, AI_ID.MONSTER_BOSS, 
                                    CHAR_STATE_MACHINE_TYPE.MONSTER_BOSS, pBornBase.m_iAiCommondId, m_MeshBraker, m_pMonsterArray, 0);
                            }
                            if (m_BattleOperate != null) {
                                m_BattleOperate.m_u32BossBornCount++;
                            }

                            GameObject brokenObj = GameObject.Find("boss_broken") as GameObject;
                            if (brokenObj && brokenObj.animation) {
                                brokenObj.animation.Play();
                            }
                            m_SafeDataBossNum.Set(m_SafeDataBossNum.Get() + 1);
                        } else if (pBornBase.m_i32Type == 3) {
                            if (m_csStart) {
                                MonsterCreate(pBornBase, m_MeshMonster, m_Monster, AI_ID.MONSTER_GOD, 
                                    CHAR_STATE_MACHINE_TYPE.MONSTER_GOD, pBornBase.m_iAiCommondId, m_MeshBraker, m_pMonsterArray, 0);
                            }
                            if (m_BattleOperate != null) {
                                m_BattleOperate.m_u32BossBornCount++;
                            }
                            m_SafeDataBossNum.Set(m_SafeDataBossNum.Get() + 1);
                        } else if (pBornBase.m_i32Type == 5) {
                            MonsterCreate(pBornBase, m_MeshMonster, m_Monster, AI_ID.MONSTER_NORMAL, 
                                CHAR_STATE_MACHINE_TYPE.MONSTER, pBornBase.m_iAiCommondId, m_MeshBraker, m_pMonsterArray, 0);
                            if (m_BattleOperate != null) {
                                m_BattleOperate.m_u32MonsterBornCount++;
                            }
                        }
                        m_cBornControl.Delete();
                        pBornBase = null;
                    } else {
                        break;
                    }
                }
            }
            // The boss warning fires when the countdown set by Born reaches 0.
            if (m_i32BossBornFrames > 0) {
                m_i32BossBornFrames--;
                if (m_i32BossBornFrames == 0) {
                    EventWrapper.Dispatch(GameEvent.BattleBeforeBossCreated);
                }
            }

            js_ai_role someScript;
            // Friendly actors step first. The camera follows right after the player steps, so it
            // is never a step behind.
            for (i = 0; i < m_pRoleArray.Count; i++) {
                someScript= m_pRoleArray[i] as js_ai_role;
                someScript.StepProcess(m_Frames, m_pMonsterArray, m_pRoleArray, m_pChestArray);
                if (someScript == m_jsRoleAI) {
                    LateUpdate2();
                }

                someScript.UpdateNamePosition();
                if (m_jsMultiPlayerRoleAI != null) {
                    MultiPlayerDeadProcess(m_jsMultiPlayerRoleAI, someScript, m_pblDead, i, "point_shou_");
                } else {
                    
                    // The low-HP event fires once when battle attribute 3 drops below 30% of
                    // attribute 0, for example under 300 of 1000.
                    if (!m_blFirstLowHp && (i == 0) && (m_jsRoleAI.m_Char.m_pBattleAttr[3].Get() < m_jsRoleAI.m_Char.m_pBattleAttr[0].Get() * 0.3)) {
                        EventWrapper.Dispatch(GameEvent.BattleFirstLowHp);
                        m_blFirstLowHp = true;
                    }
                    // Friendly deaths. The player plays its death once and may be offered a
                    // revive. The friend and friendly bosses move to the dead list, and other
                    // friendly monsters get a death skin and animation matching their death index.
                    // State 16 actors are removed once their animation ends. After a defeat
                    // (result 0) the remaining friendlies are killed.
                    if (someScript.m_Char.m_pBaseAttr[3] == 10) {
                        if (someScript == m_jsRoleAI) {
                            if (!m_blRoleDead) {
                                someScript.AnimationSetWrapMode("dead", WrapMode.Once);
                                someScript.AnimationPlay("dead");
                                m_blRoleDead = true;
                                if (CanRevive()) {
                                    float fTime = m_jsRoleAI.GetAnimationLength("dead");
                                    EventWrapper.Dispatch<csSceneControl, float>(GameEvent.BattleShowRevive, this, fTime);
                                }
                                
                            }
                        } else if (someScript == m_jsFriendAI) {
                            someScript.AnimationSetWrapMode("dead", WrapMode.Once);
                            someScript.AnimationPlay("dead");
                            if (someScript.m_vCharacterController) {
                                someScript.m_vCharacterController.enabled = false;
                            }
                            someScript.SetDeadEffect(4, 2, 0);
                            m_pRoleDeadArray.Add(someScript);
                            m_pRoleArray.RemoveAt(i);
                            i--;
                        } else if (someScript.m_Char.m_pBaseAttr[2] == 2) {
                            uint u32Temp = 0;
                            cCommon.SetCharSkin(CHAR_SKIN.DEAD01, someScript.m_vTransform.gameObject);
                            someScript.AnimationSetWrapMode("dead1", WrapMode.Once);
                            someScript.AnimationPlay("dead1");
                            m_MonsterNumCreated = 0;
                            m_fFriendBossDeadNum++;
                            someScript.SetDeadEffect(4, 2, 0);
                            m_pRoleDeadArray.Add(someScript);
                            m_pRoleArray.RemoveAt(i);
                            i--;
                        } else {
                            string szAnimationString = someScript.m_Char.CharGetAnimationString();
                            uint u32Temp = (uint)cCommon.GetDeadIndex(szAnimationString);
                            if (someScript.m_MeshBraker == null) {
                                cCommon.SetCharSkin((CHAR_SKIN)((int)CHAR_SKIN.DEAD01 + (int)u32Temp), someScript.m_vTransform.gameObject);
                                if (someScript.m_DeadObj != null && someScript.m_DeadObj.animation[szAnimationString] != null) {
                                    someScript.m_DeadObjInst = GameObject.Instantiate(someScript.m_DeadObj, someScript.m_vTransform.position,
                                        someScript.m_vTransform.rotation) as GameObject;
                                    someScript.AnimationSetWrapMode(szAnimationString, WrapMode.Once);
                                    someScript.AnimationPlay(szAnimationString);
                                    MonsterSetColor(someScript, someScript.m_DeadObjInst);
                                }
                            } else {
                                someScript.AnimationStop();
                                someScript.AnimationSetWrapMode(szAnimationString, WrapMode.Once);
                                someScript.AnimationPlay(szAnimationString);
                            }
                            someScript.SetDeadEffect(4, 2, (int)u32Temp);
                            if (someScript.m_vCharacterController) {
                                someScript.m_vCharacterController.enabled = false;
                            }
                            m_pMonsterDeadArray.Add(someScript);
                            m_pRoleArray.RemoveAt(i);
                            i--;
                        }
                    } else if (someScript.m_Char.m_pBaseAttr[3] == 16) {
                        if (someScript.AnimationIsPlaying() == 0) {
                            someScript.UnInit();
                            m_pRoleArray.RemoveAt(i);
                            i--;
                        }
                    } else {
                        if (m_blStartEnd) {
                            if (Game.PlayerData.m_csFightResult.m_i32FightResult.Get() == 0) {
                                someScript.SetDead();
                            }
                        }
                    }
                }
            }
            // Dead friendlies stay until RemoveAble allows removal; removing the friend or the
            // player clears its reference.
            for (i = 0; i < m_pRoleDeadArray.Count; i++) {
                someScript = m_pRoleDeadArray[i] as js_ai_role;
                someScript.StepProcess(m_Frames, m_pMonsterArray, m_pRoleArray, null);
                if (someScript == m_jsRoleAI) {
                    LateUpdate2();
                }
                someScript.UpdateNamePosition();
                if (someScript.RemoveAble() == 0)
                    continue;
                someScript.UnInit();
                m_pRoleDeadArray.RemoveAt(i);
                if (someScript == m_jsFriendAI) {
                    m_jsFriendAI = null;
                } else if (someScript == m_jsRoleAI) {
                    m_jsRoleAI = null;
                }
                i--;
            }

            // A destroyed chest drops orbs and moves to the dead list. Dead chests are removed
            // only when their config lets them disappear.
            for (i = 0; i < m_pChestArray.Count; i++) {
                someScript = m_pChestArray[i] as js_ai_role;
                someScript.StepProcess(m_Frames, m_pRoleArray, m_pMonsterArray, null);
                if (someScript.m_Char.m_pBaseAttr[3] == 10) {
                    someScript.SetDeadEffect(4, 2, 0);
                    if (someScript.m_vCharacterController) {
                        someScript.m_vCharacterController.enabled = false;
                    }
                    HunDrop(someScript, g_csFightData);
                    m_pChestDeadArray.Add(someScript);
                    m_pChestArray.RemoveAt(i);
                    i--;
                }
            }
            for (i = 0; i < m_pChestDeadArray.Count; i++) {
                someScript = m_pChestDeadArray[i] as js_ai_role;
                someScript.StepProcess(m_Frames, m_pRoleArray, m_pMonsterArray, null);
                if (someScript.m_jsRoleConfig.m_blDisappear) {
                    if (someScript.RemoveAble() != 0) {
                        someScript.UnInit();
                        m_pChestDeadArray.RemoveAt(i);
                        i--;
                    }
                }
            }
            // Enemy pass: hit feedback first, then deaths. Networked enemies use the revive
            // countdown instead.
            for (i = 0; i < m_pMonsterArray.Count; i++) {
                someScript = (js_ai_role)m_pMonsterArray[i];
                someScript.UpdateNamePosition();

                if (m_jsMultiPlayerRoleAI2 != null) {
                    MultiPlayerDeadProcess(m_jsMultiPlayerRoleAI2, someScript, m_pblDead2, i, "point_g_");
                } else {
                    if (someScript.m_blBattleEffectEnable != 0) {
                        // A stage change removes the entry at i and appends the next stage at the
                        // end. The i-- re-examines the entry that moved into i, and the new stage
                        // is reached later in this loop.
                        if (BossStageProcess(m_pMonsterArray, someScript, i, true)) {
                            i--;
                            continue;
                        }

                        Vector3 vec = someScript.m_vTransform.position;
                        if (someScript.m_vCharacterController) {
                            vec.y += someScript.m_vCharacterController.height + 0.5f;
                        } else {
                            vec.y += 2.5f;
                        }
                        Vector2 pos = m_MainCamera.WorldToScreenPoint(vec);

                        // The damage number's colour type is the first set flag among effects 1, 2
                        // and 3, else 0. Numbers are hidden in low-quality mode.
                        int i32Type = 0;
                        if (someScript.m_piBattleEffect[1] != 0) {
                            i32Type = 1;
                        } else if (someScript.m_piBattleEffect[2] != 0) {
                            i32Type = 2;
                        } else if (someScript.m_piBattleEffect[3] != 0) {
                            i32Type = 3;
                        }
                        if (someScript.m_piBattleEffect[0] != 0 && !m_blLowFps) {
                            m_BattleUI.ShowHurtNum(someScript.m_piBattleEffect[0].ToString(), pos, i32Type);
                        }
                        if (m_cHittedMoveCurve.IsEnd(m_Frames) != 0 && someScript == m_jsRoleAI) {
                            m_cHittedMoveCurve.Start(m_fHittedMoveCurve, 10, 0.1f, 20f, 3, m_Frames);
                        }
                        someScript.m_blBattleEffectEnable = 0;
                    }
                    
                    // A dead enemy's attack, skill, lifetime and movement stats go into the boss
                    // or monster section of the player's battle report.
                    if (someScript.m_Char.m_pBaseAttr[3] == 10) {
                        
                        if (someScript.m_Char.m_pBaseAttr[2] == 2 || someScript.m_Char.m_pBaseAttr[2] == 3) {
                            EventWrapper.Dispatch(GameEvent.BattleBossDead);
                        } 
                        cs_c_battle_boss_ai_base csBoss = null;
                        if (someScript.m_Char.m_pBaseAttr[2] == 2 || someScript.m_Char.m_pBaseAttr[2] == 3) {
                            if (m_jsRoleAI.m_BattleOperate != null) {
                                csBoss = m_jsRoleAI.m_BattleOperate.m_BossAi;
                            }
                        } else {
                            if (m_jsRoleAI.m_BattleOperate != null) {
                                csBoss = m_jsRoleAI.m_BattleOperate.m_MonsterAi;
                            }
                        }
                        csBoss.m_u32BossAttackCount += someScript.m_u32AttackCount;
                        csBoss.m_u32BossSkillCount += someScript.m_u32SkillCount;
                        csBoss.m_u32BossLiveTime += (uint)(m_Frames - someScript.m_i32BornFrame);
                        csBoss.m_fBossMove += someScript.m_fMove;
                        if (someScript.m_u32AttackMax != 0) {
                            cCommon.UpdateMaxMin(ref csBoss.m_u32BossAttackMax, ref csBoss.m_u32BossAttackMin, someScript.m_u32AttackMax);
                        }
                        if (someScript.m_u32AttackMin != 0) {
                            cCommon.UpdateMaxMin(ref csBoss.m_u32BossAttackMax, ref csBoss.m_u32BossAttackMin, someScript.m_u32AttackMin);
                        }
                        csBoss.m_u32BossAttackTotal += someScript.m_u32AttackTotal;
                    } else {
                        // Living enemies are killed only after a victory (result 1); otherwise
                        // they are skipped.
                        if (m_blStartEnd) {
                            if (Game.PlayerData.m_csFightResult.m_i32FightResult.Get() == 1) {
                                someScript.SetDead();
                            }
                            else {
                                continue;
                            }
                        }
                        else {
                            continue;
                        }
                    }
                    // Bosses and gods play dead1, or their current animation when caught, and
                    // count as boss deaths; type 6 counts as well. Other enemies get a death skin
                    // for their death index, move to the dead list and drop orbs. The live counter
                    // is lowered so it stays equal to m_pMonsterArray.Count.
                    string szAnimationString = someScript.m_Char.CharGetAnimationString();
                    uint u32Temp = (uint)cCommon.GetDeadIndex(szAnimationString);
                    if (someScript.m_Char.m_pBaseAttr[2] == 2 || someScript.m_Char.m_pBaseAttr[2] == 3) {
                        u32Temp = 0;
                        cCommon.SetCharSkin(CHAR_SKIN.DEAD01, someScript.m_vTransform.gameObject);
                        if (someScript.m_vSkillCombType == SKILL_COMB_TYPE.CATCH) {
                            someScript.AnimationSetWrapMode(szAnimationString, WrapMode.Once);
                            someScript.AnimationPlay(szAnimationString);
                        } else {
                            
                            someScript.AnimationSetWrapMode("dead1", WrapMode.Once);
                            someScript.AnimationPlay("dead1");
                        }
                        m_MonsterNumCreated = 0;

                        m_SafeDataBossDeadNum.Set(m_SafeDataBossDeadNum.Get() + 1);
                    } else if (someScript.m_Char.m_pBaseAttr[2] == 6) {
                        someScript.AnimationSetWrapMode("dead", WrapMode.Once);
                        someScript.AnimationPlay("dead");

                        m_SafeDataBossDeadNum.Set(m_SafeDataBossDeadNum.Get() + 1);
                    } else {
                        if (someScript.m_MeshBraker == null) {
                            cCommon.SetCharSkin((CHAR_SKIN)((int)CHAR_SKIN.DEAD01 + (int)u32Temp), someScript.m_vTransform.gameObject);
                            if (someScript.m_DeadObj != null && someScript.m_DeadObj.animation[szAnimationString] != null) {
                                someScript.m_DeadObjInst = GameObject.Instantiate(someScript.m_DeadObj, someScript.m_vTransform.position,
                                    someScript.m_vTransform.rotation) as GameObject;
                                someScript.AnimationSetWrapMode(szAnimationString, WrapMode.Once);
                                someScript.AnimationPlay(szAnimationString);
                                MonsterSetColor(someScript, someScript.m_DeadObjInst);
                            }
                        } else {
                            someScript.AnimationStop();
                            someScript.AnimationSetWrapMode(szAnimationString, WrapMode.Once);
                            someScript.AnimationPlay(szAnimationString);
                        }
                        someScript.SetDeadEffect(4, 2, (int)u32Temp);
                        if (someScript.m_vCharacterController) {
                            someScript.m_vCharacterController.enabled = false;
                        }
                        
                        m_pMonsterDeadArray.Add(someScript);
                        HunDrop(someScript, g_csFightData);
                        m_pMonsterArray.RemoveAt(i);
                        m_SafeDataMonsterCount.Set(m_SafeDataMonsterCount.Get() - 1);
                        i--;
                    }
                }
            }

            // Combo display time comes from the table in milliseconds, so 1500 becomes 1.5 s.
            float fComboDuration = 1;
            if (m_jsRoleAI != null) {
                fComboDuration = dbc.m_Table.GetFightCombDuration((uint)m_jsRoleAI.m_iCombo.Get()) / 1000.0f;
                m_BattleUI.ShowCombo(m_jsRoleAI.m_iCombo.Get().ToString(), fComboDuration);
            }
            for (i = 0; i < m_pMonsterDeadArray.Count; i++) {
                someScript = m_pMonsterDeadArray[i] as js_ai_role;
                someScript.StepProcess(m_Frames, m_pRoleArray, m_pMonsterArray, null);
                if (someScript == m_jsRoleAI) {
                    LateUpdate2();
                }
                if (someScript.RemoveAble() == 0) 
                    continue;
                someScript.UnInit();
                m_pMonsterDeadArray.RemoveAt(i);
                i--;
            }

            // Living enemies step after death handling, so an enemy removed this step is not
            // stepped as alive.
            for (i = 0; i < m_pMonsterArray.Count; i++) {
                someScript = m_pMonsterArray[i] as js_ai_role;
                someScript.StepProcess(m_Frames, m_pRoleArray, m_pMonsterArray, null);
                if (someScript == m_jsRoleAI) {
                    LateUpdate2();
                }
            }
            // When the player is hit, a camera kick starts if none is running, and the blood frame
            // shows unless effect 2 is set.
            if (m_jsRoleAI != null) {
                if (m_jsRoleAI.m_blBattleEffectEnable != 0) {
                    if (m_cHittedMoveCurve.IsEnd(m_Frames) != 0) {
                        m_cHittedMoveCurve.Start(m_fHittedMoveCurve, 10, 0.2f, 5, 6, m_Frames);
                    }

                    if (m_jsRoleAI.m_piBattleEffect[2] == 0) {
                        m_BattleUI.ShowBloodFrame();
                    }
                    m_jsRoleAI.m_blBattleEffectEnable = 0;
                }
            }
            
            HunProcess();
            // Panel update while the fight runs. The main boss bar prefers multi-boss slot 0, then
            // the god AI, then the first enemy role; an enemy role also sets name and level. The
            // second bar follows the second enemy role or multi-boss slot 1.
            if (m_csStart) {
                if (!m_blStartEnd) {
                    cs_fight_panel csFightPanel = m_csStart.m_PlayerData.GetFightPanel();
                    i32UpdateManager = 0;


                    cCharacter vjsChar = null;
                    if (m_jsGodAI != null || m_jsEnemyAI != null || m_jsEnemyAI2 != null || m_blEnableMultiBoss) {
                        if (m_blEnableMultiBoss && m_pBossAI2[0] != null && m_pBossAI2[0].m_Char != null) {
                            vjsChar = m_pBossAI2[0].m_Char;
                            if (csFightPanel.m_szGodName == null) {
                                int u32Index = m_pBossAI2[0].m_Char.m_pBaseAttr[0];
                                csFightPanel.m_szGodName = dbc.m_Table.GetMonsterName(g_csFightData.m_pcsFightMonster[u32Index].m_u32Id);
                            }
                        } else if (m_jsGodAI != null && m_jsGodAI.m_Char != null) {
                            vjsChar = m_jsGodAI.m_Char;
                            int u32Index = m_jsGodAI.m_Char.m_pBaseAttr[0];
                            csFightPanel.m_szGodName = dbc.m_Table.GetMonsterName(g_csFightData.m_pcsFightMonster[u32Index].m_u32Id);
                        } else if (m_jsEnemyAI != null && m_jsEnemyAI.m_Char != null) {
                            vjsChar = m_jsEnemyAI.m_Char;
                        } 
                        if (vjsChar != null) {
                            if (m_jsEnemyAI != null && m_jsEnemyAI.m_Char != null) {
                                if (csFightPanel.m_szGodName != m_jsEnemyAI.m_vTransform.name) {
                                    csFightPanel.m_szGodName = m_jsEnemyAI.m_vTransform.name;
                                    i32UpdateManager = 1;
                                }
                                if (csFightPanel.m_i32RoleLevel != m_csStart.m_PlayerData.m_csFightData.m_pcsEnemyFightRole[0].m_i32RoleLevel) {
                                    csFightPanel.m_i32RoleLevel = m_csStart.m_PlayerData.m_csFightData.m_pcsEnemyFightRole[0].m_i32RoleLevel;
                                    i32UpdateManager = 1;
                                }
                            }

                            if (csFightPanel.m_i32GodHp.Get() != vjsChar.GetHp()) {
                                csFightPanel.m_i32GodHp.Set(vjsChar.GetHp());
                                i32UpdateManager = 1;
                            }
                            if (csFightPanel.m_i32GodMaxHp != vjsChar.GetMaxHp()) {
                                csFightPanel.m_i32GodMaxHp = vjsChar.GetMaxHp();
                                i32UpdateManager = 1;
                                m_BattleUI.BossHPSliderTween();
                            }
                        }

                        vjsChar = null;
                        if (m_jsEnemyAI2 != null && m_jsEnemyAI2.m_Char != null) {
                            vjsChar = m_jsEnemyAI2.m_Char;
                        } 
                        if (vjsChar != null) {
                            if (csFightPanel.m_szGod2Name != m_jsEnemyAI2.m_vTransform.name) {
                                csFightPanel.m_szGod2Name = m_jsEnemyAI2.m_vTransform.name;
                                i32UpdateManager = 1;
                            }
                            if (csFightPanel.m_i32Role2Level != m_csStart.m_PlayerData.m_csFightData.m_pcsEnemyFightRole[1].m_i32RoleLevel) {
                                csFightPanel.m_i32Role2Level = m_csStart.m_PlayerData.m_csFightData.m_pcsEnemyFightRole[1].m_i32RoleLevel;   
                                i32UpdateManager = 1;
                            }
                            if (csFightPanel.m_i32God2Hp != vjsChar.GetHp()) {
                                csFightPanel.m_i32God2Hp = vjsChar.GetHp();
                                i32UpdateManager = 1;
                            }
                            if (csFightPanel.m_i32God2MaxHp != vjsChar.GetMaxHp()) {
                                csFightPanel.m_i32God2MaxHp = vjsChar.GetMaxHp();
                                i32UpdateManager = 1;
                            }
                        }

                        if (m_blEnableMultiBoss && m_pBossAI2[1] != null) {
                            if (m_pBossAI2[1].m_Char != null) {
                                vjsChar = m_pBossAI2[1].m_Char;
                                if (csFightPanel.m_szGod2Name == null) {
                                    int u32Index = m_pBossAI2[1].m_Char.m_pBaseAttr[0];
                                    csFightPanel.m_szGod2Name = dbc.m_Table.GetMonsterName(g_csFightData.m_pcsFightMonster[u32Index].m_u32Id);
                                }
                            }
                            if (vjsChar != null) {
                                if (csFightPanel.m_i32God2Hp != vjsChar.GetHp()) {
                                    csFightPanel.m_i32God2Hp = vjsChar.GetHp();
                                    i32UpdateManager = 1;
                                }
                                if (csFightPanel.m_i32God2MaxHp != vjsChar.GetMaxHp()) {
                                    csFightPanel.m_i32God2MaxHp = vjsChar.GetMaxHp();
                                    i32UpdateManager = 1;
                                    m_BattleUI.BossHPSliderTween();
                                }
                            }
                        }
                    }

                    if (m_jsGuardAI != null && m_jsGuardAI.m_Char != null) {
                        vjsChar = m_jsGuardAI.m_Char;
                        if (csFightPanel.m_i32GuardMaxHp != vjsChar.GetMaxHp()) {
                            csFightPanel.m_i32GuardMaxHp = vjsChar.GetMaxHp();
                            i32UpdateManager = 1;
                        }
                        if (csFightPanel.m_i32GuardHp != vjsChar.GetHp()) {
                            csFightPanel.m_i32GuardHp = vjsChar.GetHp();
                            i32UpdateManager = 1;
                        }    
                    }
                    
                    
                    // Boss portrait: the first registered boss within 60 units of the player (3600
                    // squared) is shown once, and its slot is then cleared.
                    bool blBoss = false;
                    if (m_jsRoleAI != null) {
                        for (i = 0; i < m_pBossAI.Length; i++) {
                            if (m_pBossAI[i] == null)
                                continue;
                            if (cCommon.DistanceSquareXZ(m_pBossAI[i].m_vTransform.position, m_jsRoleAI.m_vTransform.position) > 3600)
                                continue;
                            int u32Index = m_pBossAI[i].m_Char.m_pBaseAttr[0];
                            csFightPanel.m_szBossHalfLength = dbc.m_Table.GetMonsterIcon(g_csFightData.m_pcsFightMonster[u32Index].m_u32Id);
                            blBoss = true;
                            m_pBossAI[i] = null;
                            break;
                        }

                        if (blBoss != csFightPanel.m_blBoss) {
                            i32UpdateManager = 1;
                        }    
                    }
                    
                    csFightPanel.m_blBoss = blBoss;
                    csFightPanel.m_iFrames = m_Frames;
                    if (m_jsMultiPlayerRoleAI != null) {
                        for (i = 0; i < m_jsMultiPlayerRoleAI.Length; i++) {
                            if (m_jsMultiPlayerRoleAI[i] == null)
                                continue;
                            cCommon.UpdateFightPanel(m_jsMultiPlayerRoleAI[i], m_csStart.m_PlayerData.GetFightPanel(i));
                        }
                        if (m_jsMultiPlayerRoleAI2 != null) {
                            for (i = 0; i < m_jsMultiPlayerRoleAI2.Length; i++) {
                                if (m_jsMultiPlayerRoleAI2[i] == null)
                                    continue;
                                cCommon.UpdateFightPanel(m_jsMultiPlayerRoleAI2[i], 
                                m_csStart.m_PlayerData.GetFightPanel(i + m_jsMultiPlayerRoleAI.Length));
                            }
                        }
                    } else {
                        cCommon.UpdateFightPanel(m_jsRoleAI, csFightPanel);
                    }

                    // Set unconditionally, so LEVEL_FIGHT_DATA is dispatched on every step that
                    // reaches the check below.
                    i32UpdateManager = 1;

                    // The outcome is checked once no born effect is pending, or at any time when
                    // bosses are expected.
                    if (m_cBornControl.m_i32EffectNum == 0 || m_SafeDataBossTotalNum.Get() > 0) {
                        if (IsVictory(g_csFightData) != 0) {
                            
                            m_EndFrame = m_Frames;
                            m_blStartEnd = true;
                            CloseAudio();
                            if (m_iBossWaveNum > 0)
                            {
                                m_SafeDataMonsterBornNum.Set(m_iBossWaveNum);
                            }
                            if (m_blByNet != 0)
                            {
                                m_fStartTime = Time.timeSinceLevelLoad - m_fSecondsPerFrame;
                            }
                            UpdateFightResult(1);
                        } else if (IsFailed() != 0) {
                            m_blStartEnd = true;
                            m_EndFrame = m_Frames;
                            CloseAudio();
                            if (m_blByNet != 0) {
                                m_fStartTime = Time.timeSinceLevelLoad - m_fSecondsPerFrame;
                            }
                            // A revivable defeat blocks map input and waits for Revive; any other
                            // defeat reports result 0 now.
                            if (CanRevive()) {
                                SetAcceptInputMode(2);
                                mShowRevive = true;
                            } else {
                                UpdateFightResult(0);
                            }
                        }
                    }

                    if (csFightPanel.m_blEnd != m_blStartEnd) {
                        i32UpdateManager = 1;
                        csFightPanel.m_blEnd = m_blStartEnd;
                    }
                    
                    // Endless-type modes stop updating the wave count at the final wave.
                    int i32MonsterBornNum = m_SafeDataMonsterBornNum.Get();
                    if (csFightPanel.m_i32MonsterBornNum != i32MonsterBornNum) {
                        if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.ENDLESS  || Game.Battle.type == ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS || Game.Battle.type == ZM_FIGHT_DATA_TYPE.FAST) {
                            if (i32MonsterBornNum < g_csFightData.m_i32MonsterBornNum.Get()) {
                                i32UpdateManager = 1;
                                csFightPanel.m_i32MonsterBornNum = i32MonsterBornNum;
                            }
                        } else {
                            i32UpdateManager = 1;
                            csFightPanel.m_i32MonsterBornNum = i32MonsterBornNum;
                        }
                    }

                    if (i32UpdateManager != 0) {
                        EventWrapper.Dispatch(GameEvent.LEVEL_FIGHT_DATA);
                    }
                }
            }

            // Keeps roles inside the arena after they have moved.
            if (m_jsMultiPlayerRoleAI != null) {
                for (i = 0; i < m_jsMultiPlayerRoleAI.Length; i++) {
                    if (m_jsMultiPlayerRoleAI[i] == null)
                        continue;
                    BorderClip(m_jsMultiPlayerRoleAI[i].m_vTransform);
                }
                if (m_jsMultiPlayerRoleAI2 != null) {
                    for (i = 0; i < m_jsMultiPlayerRoleAI2.Length; i++) {
                        if (m_jsMultiPlayerRoleAI2[i] == null)
                            continue;
                        BorderClip(m_jsMultiPlayerRoleAI2[i].m_vTransform);
                    }
                }
            } else {
                BorderClip(m_jsRoleAI.m_vTransform);
                if (m_jsFriendAI != null) {
                    BorderClip(m_jsFriendAI.m_vTransform);
                }
                if (m_jsEnemyAI != null) {
                    BorderClip(m_jsEnemyAI.m_vTransform);
                }
                if (m_jsEnemyAI2 != null) {
                    BorderClip(m_jsEnemyAI2.m_vTransform);
                }
            }
        }

        /// <summary>
        /// Ends the fight from outside, deciding the outcome and filling the result at once.
        /// </summary>
        public void SetFightResult(int iRes) {
            m_blStartEnd = true;
            m_EndFrame = m_Frames;
            CloseAudio();
            UpdateFightResult(iRes);
        }

        private void OpenAudio() {
            js_audio_config vGoHit = m_MainCamera.gameObject.GetComponent<js_audio_config>();
            if (null != vGoHit) {
                vGoHit.OpenAudio();
            }
        }

        private void CloseAudio() {
            js_audio_config vGoHit = m_MainCamera.gameObject.GetComponent<js_audio_config>();
            if (null != vGoHit) {
                vGoHit.CloseAudio();
            }

        }

        /// <summary>
        /// Scratch values reused on each call to avoid new allocations.
        /// </summary>
        Vector3 m_vTempVector3;
        RaycastHit m_vTempHit;
        /// <summary>
        /// Runs vProcessNum logic steps of networked play. With a queue, each step takes the head
        /// packet and removes it afterwards. Without one, the given packet is reused for every
        /// step, which replay uses with no commands for idle frames. Commands are applied before
        /// the step, and positions arrive as 16.16 fixed point, so 196608 is 3.0.
        /// </summary>
        void MultiPlayerFrameProcess(int vProcessNum, 
                                      ArrayList vCommandControlArray, 
                                      cs_packet_multi_frame_sync vMultiFrameSync) {
            Vector3 vDist = m_vTempVector3;
            int i;
            for (i = 0; i < vProcessNum; i++) {
                if (vCommandControlArray != null) {
                    vMultiFrameSync = vCommandControlArray[0] as cs_packet_multi_frame_sync;
                }
                for (int j = 0; vMultiFrameSync.m_ControlCommand != null && j < vMultiFrameSync.m_ControlCommand.Length; j++) {
                    cs_control_command vOp = vMultiFrameSync.m_ControlCommand[j];
                    if (vOp == null) {
                        continue;
                    }
                    js_ai_role jsRoleAI;
                    int i32PlayerIndex = vOp.m_i32PlayerIndex;
                    if (i32PlayerIndex < 0) {
                        continue;
                    }
                    // Indices past the friendly team address the enemy team; out-of-range ones are
                    // dropped.
                    if (i32PlayerIndex >= m_jsMultiPlayerRoleAI.Length) {
                        int i32EnemyIndex = i32PlayerIndex - m_jsMultiPlayerRoleAI.Length;
                        if (m_jsMultiPlayerRoleAI2 == null || i32EnemyIndex >= m_jsMultiPlayerRoleAI2.Length) {
                            continue;
                        }
                        jsRoleAI = m_jsMultiPlayerRoleAI2[i32EnemyIndex];
                    } else {
                        jsRoleAI = m_jsMultiPlayerRoleAI[i32PlayerIndex];
                    }
                    // Only PLAYER_ENTER may name an empty slot, since it creates the role.
                    if (jsRoleAI == null && vOp.m_u32CommandId != (uint)ZM_CONTROL_COMMAND.PLAYER_ENTER) {
                        continue;
                    }
                    switch (vOp.m_u32CommandId) {
                        case (uint)ZM_CONTROL_COMMAND.CALL_HORSE:
                            jsRoleAI.ClickHandlerHorse();
                            break;
                        case (uint)ZM_CONTROL_COMMAND.CALL_FRIEND:
                            jsRoleAI.ClickHandlerFriend();
                            break;
                        case (uint)ZM_CONTROL_COMMAND.AUTO_FIGHT:
                            jsRoleAI.ClickHandlerAutoFight();
                            break;
                        case (uint)ZM_CONTROL_COMMAND.CAST_SKILL01:
                            jsRoleAI.ClickHandlerSkill(0);
                            break;
                        case (uint)ZM_CONTROL_COMMAND.CAST_SKILL02:
                            jsRoleAI.ClickHandlerSkill(1);
                            break;
                        case (uint)ZM_CONTROL_COMMAND.CAST_SKILL03:
                            jsRoleAI.ClickHandlerSkill(2);
                            break;
                        case (uint)ZM_CONTROL_COMMAND.SWIPE:
                            jsRoleAI.OnFingerSwipe(0, vOp.m_i32Param1, vOp.m_i32Param2);
                            break;
                        case (uint)ZM_CONTROL_COMMAND.SET_POS:
                            vDist.x = (float)vOp.m_i32Param1 / 65536.0f;
                            vDist.z = (float)vOp.m_i32Param2 / 65536.0f;
                            jsRoleAI.OnFingerTap(0, vDist, 1);
                            break;
                        case (uint)ZM_CONTROL_COMMAND.DOUBLE_CLICK:
                            vDist.x = (float)vOp.m_i32Param1 / 65536.0f;
                            vDist.z = (float)vOp.m_i32Param2 / 65536.0f;
                            jsRoleAI.OnFingerTap(0, vDist, 2);
                            break;
                        case (uint)ZM_CONTROL_COMMAND.ROB_FLAG:
                            vDist.x = (float)vOp.m_i32Param1 / 65536.0f;
                            vDist.z = (float)vOp.m_i32Param2 / 65536.0f;
                            if (!m_cGuildFight.RobFlag(jsRoleAI)) {
                                jsRoleAI.OnFingerTap(0, vDist, 1);
                            }
                            
                            break;
                        case (uint)ZM_CONTROL_COMMAND.PLAYER_LEAVE:
                            jsRoleAI.Disconnect();
                            break;
                        case (uint)ZM_CONTROL_COMMAND.PLAYER_ENTER:
                            UpdateMultiPlayerRole(vMultiFrameSync.m_ControlCommand[j].m_i32PlayerIndex, m_csStart.m_PlayerData.m_csFightData);
                            break;
                    }
                }
                if (vCommandControlArray != null) {
                    vCommandControlArray.RemoveAt(0);
                }

                m_Frames++;
                StepProcess();
                // Once the fight ends, roles are disconnected up to the first empty slot of each
                // team.
                if (m_blStartEnd) {
                    for (int j = 0; j < m_jsMultiPlayerRoleAI.Length; j++) {
                        if (m_jsMultiPlayerRoleAI[j] == null) {
                            break;
                        }
                        m_jsMultiPlayerRoleAI[j].Disconnect();
                    }
                    if (m_jsMultiPlayerRoleAI2 != null) {
                        for (int j = 0; j < m_jsMultiPlayerRoleAI2.Length; j++) {
                            if (m_jsMultiPlayerRoleAI2[j] == null) {
                                break;
                            }
                            m_jsMultiPlayerRoleAI2[j].Disconnect();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads outside the buffer return 0, so a truncated stream decodes as zeros.
        /// </summary>
        private uint MultiPlayerDataByte(int i32Pos) {
            if (i32Pos < 0 || i32Pos >= m_pMultiPlayerData.Length) {
                return 0;
            }
            return m_pMultiPlayerData[i32Pos];
        }

        uint DecodePacketU8() {
            m_i32MultiPlayerDataPos++;
            return MultiPlayerDataByte(m_i32MultiPlayerDataPos - 1);

        }
        
        /// <summary>
        /// Little-endian, so bytes 0x34 and 0x12 give 0x1234.
        /// </summary>
        uint DecodePacketU16() {
            m_i32MultiPlayerDataPos += 2;
            return MultiPlayerDataByte(m_i32MultiPlayerDataPos - 2) +
                (MultiPlayerDataByte(m_i32MultiPlayerDataPos - 1) << 8);
        }
        
        uint DecodePacketU32() {
            m_i32MultiPlayerDataPos += 4;
            return MultiPlayerDataByte(m_i32MultiPlayerDataPos - 4) +
                (MultiPlayerDataByte(m_i32MultiPlayerDataPos - 3) << 8) +
                (MultiPlayerDataByte(m_i32MultiPlayerDataPos - 2) << 16) +
                (MultiPlayerDataByte(m_i32MultiPlayerDataPos - 1) << 24);
        }

        /// <summary>
        /// Replays the buffered stream so a joining client catches up, returning true while it
        /// does. Each record is a frame-count byte and a command-count byte, then per command a
        /// player byte, a command byte and, for swipe, tap, double-click and rob-flag, two 32-bit
        /// params. Records are decoded until about 60 frames have run. After the buffer is used up,
        /// live queued frames are drained, at most 60 at a time.
        /// </summary>
        bool MultiPlayerSync() {
            m_pMultiPlayerData = m_csStart.m_PlayerData.m_pMultiPlayerData;
            if (m_i32MultiPlayerDataPos >= m_pMultiPlayerData.Length) {
                //wait more frames
                ArrayList vCommandControlArray = m_csStart.m_PlayerData.m_CommandControlArray;
                int vProcessNum = vCommandControlArray.Count;
                if (vProcessNum > 60)
                    vProcessNum = 60;
                MultiPlayerFrameProcess(vProcessNum, vCommandControlArray, null);
                // Catch-up continues while frames are still queued or this call ran more than 5;
                // otherwise the loading panel closes and the buffer is dropped.
                if (vCommandControlArray.Count > 0 || vProcessNum > 5) { 
                    return true;
                } else {
                    EventWrapper.Dispatch(GameEvent.CloseGVGLoadingPanel);
                    m_pMultiPlayerData = null;
                    m_csStart.m_PlayerData.m_pMultiPlayerData = null;
                    return false;
                }
            }
            UI.PromptUI.CreateGVGLoadingPanel();
            if (m_pMultiPlayerData.Length > 0) {
                EventWrapper.Dispatch<float>(GameEvent.UpdateGVGLoading, (float)m_i32MultiPlayerDataPos / (float)m_pMultiPlayerData.Length * 100);
            }
            

            int i =0;
            int j = 0;
            int i32CommandNum = 0;
            
            cs_packet_multi_frame_sync multiFrameSync = new cs_packet_multi_frame_sync();
            while (j < 60)
            {
                multiFrameSync.m_u32PacketID = 0;
                multiFrameSync.m_i32Frame = (int)DecodePacketU8();
                i32CommandNum = (int)DecodePacketU8();
                multiFrameSync.m_ControlCommand = null;
                // A frame count of 3 runs two empty steps first, then one step with this record's
                // commands.
                if (multiFrameSync.m_i32Frame > 1) {
                    MultiPlayerFrameProcess(multiFrameSync.m_i32Frame - 1, null, multiFrameSync);
                }

                if (i32CommandNum > 0) {
                    multiFrameSync.m_ControlCommand = new cs_control_command[i32CommandNum];
                }
                for (i = 0; i < i32CommandNum; i++) {
                    multiFrameSync.m_ControlCommand[i] = new cs_control_command();
                    multiFrameSync.m_ControlCommand[i].m_i32PlayerIndex = (int)DecodePacketU8();
                    multiFrameSync.m_ControlCommand[i].m_u32CommandId = (uint)DecodePacketU8();
                    switch (multiFrameSync.m_ControlCommand[i].m_u32CommandId) {
                        case (uint)ZM_CONTROL_COMMAND.SWIPE:
                        case (uint)ZM_CONTROL_COMMAND.SET_POS:
                        case (uint)ZM_CONTROL_COMMAND.DOUBLE_CLICK:
                        case (uint)ZM_CONTROL_COMMAND.ROB_FLAG:
                            multiFrameSync.m_ControlCommand[i].m_i32Param1 = (int)DecodePacketU32();
                            multiFrameSync.m_ControlCommand[i].m_i32Param2 = (int)DecodePacketU32();
                            break;
                    }
                }
                MultiPlayerFrameProcess(1, null, multiFrameSync);
                
                j += multiFrameSync.m_i32Frame;
                if (m_i32MultiPlayerDataPos >= m_pMultiPlayerData.Length) {
                    break;
                }
            }
            multiFrameSync = null;
            return true;
        }

        /// <summary>
        /// Runs once per rendered frame. It returns at once after End or while cs_start waits for
        /// multiplayer sync. Otherwise it handles replay, input, pause and the end sequence, then
        /// runs logic steps and counts FPS.
        /// </summary>
        public void UpdateProcess() {
            if (m_blEnd) 
                return;
            if (m_csStart.m_PlayerData.m_blMultiPlayerSync) 
                return;
            
            // On the first frame at quality level 2, the realtime light drops layer 0 from its
            // culling mask, light probes are cleared and damage numbers are hidden.
            if (m_Frames == 0 && QualitySettings.GetQualityLevel() == 2) {
                GameObject lightObj = GameObject.Find("/Directional realtime") as GameObject;
                if (lightObj != null) {
                    int cullingMask = lightObj.light.cullingMask;
                    lightObj.light.cullingMask = cullingMask & ~1;		
                    lightObj.light.intensity = 1;  
                }
                LightmapSettings.lightProbes = null;
                m_blLowFps = true;
            }
            if (m_csStart.m_PlayerData.m_pMultiPlayerData != null) {
                if (MultiPlayerSync()) {
                    return;
                }
            }
            

            // Input is read until the outcome is decided, and only while the input mode is not 2.
            if (!m_blStartEnd && m_acceptInputMode != 2) {
                if (Input.GetMouseButtonDown(0))
                {
                    m_csGestures.Began();
                }
                else if (Input.GetMouseButton(0))
                {
                    m_csGestures.Moved();
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    m_csGestures.Ended();
                }
                else
                {
                    m_csGestures.m_Event = GESTURES_TYPE.NONE;
                }

                RaycastHit vClickPos = m_vTempHit;


                if (m_csGestures.m_Event == GESTURES_TYPE.SWIPE)
                {
                    if (m_blByNet != 0)
                    {
                        m_csStart.m_PlayerData.m_ControlOperate.m_u32CommandId = ZM_CONTROL_COMMAND.SWIPE;
                        m_csStart.m_PlayerData.m_ControlOperate.m_i32Param1 = m_csGestures.m_iOffsetX;
                        m_csStart.m_PlayerData.m_ControlOperate.m_i32Param2 = m_csGestures.m_iOffsetY;
                        m_csStart.m_PlayerData.m_ControlOperate.m_i32Param3 = m_Frames; 
                        m_csStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CONTROL_COMMAND);
                    }
                } 
                else if (m_csGestures.m_Event != GESTURES_TYPE.NONE) {
                    // A tap over a UI collider is ignored unless the input mode is 1, and a tap
                    // whose ray misses the scene is dropped.
                    bool blClickOnUI = false;
                    if (UICamera.isOverUI) {
                        if (UICamera.lastHit.collider != null) {
                            blClickOnUI = true;
                        }
                    }
                    if (blClickOnUI == false|| m_acceptInputMode == 1) {
                        Ray tempTay;

                        tempTay = Camera.main.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(tempTay, out vClickPos))
                        {
                            if (m_blByNet != 0)
                            {
                                if (m_csGestures.m_Event == GESTURES_TYPE.DOUBLECLICK) {
                                    m_csStart.m_PlayerData.m_ControlOperate.m_u32CommandId = ZM_CONTROL_COMMAND.DOUBLE_CLICK;
                                } else {
                                    m_csStart.m_PlayerData.m_ControlOperate.m_u32CommandId = ZM_CONTROL_COMMAND.SET_POS;
                                }
                                
                                m_csStart.m_PlayerData.m_ControlOperate.m_i32Param1 = (int)(vClickPos.point.x * 65536.0f);
                                m_csStart.m_PlayerData.m_ControlOperate.m_i32Param2 = (int)(vClickPos.point.z * 65536.0f);
                                m_csStart.m_PlayerData.m_ControlOperate.m_i32Param3 = m_Frames; 
                                // A tap on the flag that the guild fight allows becomes a ROB_FLAG
                                // command.
                                if (m_blGuildFight && m_cGuildFight.EnableRobFlag(vClickPos.collider.gameObject, m_jsRoleAI)) {
                                    m_csStart.m_PlayerData.m_ControlOperate.m_u32CommandId = ZM_CONTROL_COMMAND.ROB_FLAG;
                                }
                                m_csStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CONTROL_COMMAND);
                            }
                        } else {
                            m_csGestures.m_Event = GESTURES_TYPE.NONE;
                        }    
                    } else {
                        m_csGestures.m_Event = GESTURES_TYPE.NONE;
                    }
                    
                }
                // Offline, gestures go straight to the player's role.
                if (m_blByNet == 0) {
                switch (m_csGestures.m_Event) {
                    case GESTURES_TYPE.BEGAN:
                        m_jsRoleAI.OnFingerTap(0, vClickPos.point, 1);
                        break;
                    case GESTURES_TYPE.MOVED:
                    case GESTURES_TYPE.ENDED:
                    case GESTURES_TYPE.CLICK:
                        m_jsRoleAI.OnFingerTap(0, vClickPos.point, 1);
                        break;
                    case GESTURES_TYPE.DOUBLECLICK:
                        m_jsRoleAI.OnFingerTap(0, vClickPos.point, 2);
                        break;
                    case GESTURES_TYPE.SWIPE:
                        m_jsRoleAI.OnFingerSwipe(0, m_csGestures.m_iOffsetX, m_csGestures.m_iOffsetY);
                        break;
                }  
                }      
            }
            
            // While paused, only names and the camera update.
            if (m_isPaused) {
                NamePosUpdate();
                return;
            }
            // Result 3 pauses the scene. BattleEnd is dispatched unless the revive offer is open.
            if (m_blStartEnd)
            {
                int fightResult = Game.PlayerData.m_csFightResult.m_i32FightResult.Get();
                if (fightResult == 3) {
                    Pause();
                }
                if (!mShowRevive && m_Frames - m_EndFrame >= 0 )
                {
                    Time.timeScale = 1;
                    EventWrapper.Dispatch(GameEvent.BattleEnd);
                }
                
            }
           

            // Networked play sets the catch-up rate from queue length: over 15 gives 10 steps,
            // over 5 gives 2 and any gives 1, so 8 queued gives 2. When nothing arrives for 15 s
            // the network is closed.
            int vProcessNum = 0;
            if (m_blByNet != 0 && !m_blStartEnd) {
                ArrayList vCommandControlArray = m_csStart.m_PlayerData.m_CommandControlArray;
                if (vCommandControlArray.Count > 15) {
                    vProcessNum = 10;
                } else if (vCommandControlArray.Count > 5) {
                    vProcessNum = 2;
                } else if (vCommandControlArray.Count > 0) {
                    vProcessNum = 1;
                }
                if (vProcessNum > 0) {
                    m_fLastUpdateTime = Time.timeSinceLevelLoad;
                } else {
                    if (m_fLastUpdateTime < 1)
                        m_fLastUpdateTime = Time.timeSinceLevelLoad;
                    if (Time.timeSinceLevelLoad - m_fLastUpdateTime > 15) {
                         Debuger.Log("csSceneControl UpdateProcess, Game.CSStart.m_network.Stop");
                        m_csStart.m_network.Close();
                    }
                }
                MultiPlayerFrameProcess(vProcessNum, vCommandControlArray, null);
            } else {
                // Offline fixed step: m_fStartTime is the due time of the next step, and each
                // update runs the due steps, at most 3, each adding 1/30 s. At 60 rendered fps
                // about every other update runs one. After a 0.2 s hitch, 3 run now and the rest
                // on later updates.
                if (m_Frames == 0) {
                    m_fStartTime = Time.timeSinceLevelLoad - m_fSecondsPerFrame;
                }
                
                vProcessNum = 3;
                for (int vXiaoProcessNumIndex = 0; vXiaoProcessNumIndex < vProcessNum; vXiaoProcessNumIndex++) {
                    if (Time.timeSinceLevelLoad - m_fSecondsPerFrame + 0.00001f < m_fStartTime) {
                        break;
                    }
                                m_Frames++;
                                float fAiProcessStartTime = Time.timeSinceLevelLoad;
                                StepProcess();
                                m_fAiProcessTime += Time.timeSinceLevelLoad - fAiProcessStartTime;
                                m_fStartTime += m_fSecondsPerFrame;
                }
            }
            
            // FPS over the last second or more, shown only in debug builds.
            m_Updates++;
            if (Time.timeSinceLevelLoad - m_iLastUpdateTime >= 1) {
                int xxx = (int)((m_Updates - m_LastUpdates) / (Time.timeSinceLevelLoad - m_iLastUpdateTime));
                if (Debuger.IsDebug)
                {
                    mFps.text = "FPS: " + xxx;
                }
                m_iLastUpdateTime = Time.timeSinceLevelLoad;
                m_LastUpdates = m_Updates;
            }
        }
    
        /// <summary>
        /// Places the camera. In networked one-team fights, once the player is dead it follows the
        /// first living teammate with a different anchor, else the player. A riding role (state 9)
        /// on a horse whose attribute 2 is not 3 is followed through the horse's role-camera child,
        /// cached, or through the horse itself. When the guarded target's HP drops below 1, the
        /// camera watches its spawn point.
        /// </summary>
        void LateUpdate2() {
            if (m_jsRoleAI == null)
                return;
            
            js_ai_role someScript;
            float fTemp;
            float fCameraWidth;
            Transform curTransformCamera;
            if (m_vpMultiPlayerTransformCamera != null && m_jsMultiPlayerRoleAI2 == null && m_jsRoleAI.m_Char.m_pBaseAttr[3] == 10) {
                int i;
                for (i = 0; i < m_vpMultiPlayerTransformCamera.Length; i++) {
                    if (m_jsMultiPlayerRoleAI[i] == null)
                        continue;
                    if (m_vpMultiPlayerTransformCamera[i] != m_vTransformCamera && m_jsMultiPlayerRoleAI[i].m_Char.m_pBaseAttr[3] != 10) {
                        break;
                    }
                }
                
                if (i == m_vpMultiPlayerTransformCamera.Length) {
                    curTransformCamera = m_vTransformCamera; 
                    someScript = m_jsRoleAI;
                } else {
                    curTransformCamera = m_vpMultiPlayerTransformCamera[i];
                    someScript = m_jsMultiPlayerRoleAI[i];
                }
                
                if (someScript.m_Char.m_pBaseAttr[3] == 9 && someScript.m_aiHorse.m_cHorse.m_pBaseAttr[2] != 3) {
                    if (m_vpMultiPlayerHorseTransformCamera[i] == null) {
                        m_vpMultiPlayerHorseTransformCamera[i] = 
                            someScript.m_Horse.transform.transform.FindChild("role-camera");
                        
                    }
                    if (m_vpMultiPlayerHorseTransformCamera[i]) {
                        curTransformCamera = m_vpMultiPlayerHorseTransformCamera[i];
                    } else {
                        curTransformCamera = someScript.m_Horse.transform;
                    }
                }            
            } else if (m_jsGuardAI != null && mGuardTransformCamera != null && Game.PlayerData.GetFightPanel().m_i32GuardHp < 1) {
                curTransformCamera = mGuardTransformCamera;
            } else {
                curTransformCamera = m_vTransformCamera;
                if (m_jsRoleAI != null && m_jsRoleAI.m_Char.m_pBaseAttr[3] == 9 && m_jsRoleAI.m_aiHorse.m_cHorse != null &&  m_jsRoleAI.m_aiHorse.m_cHorse.m_pBaseAttr[2] != 3) {
                    if (m_vHorseTransformCamera == null) {
                        m_vHorseTransformCamera = 
                            m_jsRoleAI.m_Horse.transform.transform.FindChild("role-camera");
                        
                    }
                    if (m_vHorseTransformCamera) {
                        curTransformCamera = m_vHorseTransformCamera;
                    } else {
                        curTransformCamera = m_jsRoleAI.m_Horse.transform;
                    }
                }
            }
            // Offsets scale with the anchor's X scale when it is not about 1, so a role scaled to
            // 2 keeps the camera twice as far away.
            if (curTransformCamera.localScale.x < 0.999f || curTransformCamera.localScale.x > 1.001f) {
                this.m_vTempVector3.x = curTransformCamera.position.x + m_fCameraOffsetX * curTransformCamera.localScale.x;
                this.m_vTempVector3.y = curTransformCamera.position.y + m_fCameraOffsetY * curTransformCamera.localScale.x;
                this.m_vTempVector3.z = curTransformCamera.position.z + m_fCameraOffset * curTransformCamera.localScale.x;
               
            } else {
                this.m_vTempVector3.x = curTransformCamera.position.x + m_fCameraOffsetX;
                this.m_vTempVector3.y = curTransformCamera.position.y + m_fCameraOffsetY;
                this.m_vTempVector3.z = curTransformCamera.position.z + m_fCameraOffset;
            }
            m_MainCamera.transform.position = this.m_vTempVector3;
            // The field of view is reset on each call and reduced by the kick curve while the
            // curve runs.
            m_MainCamera.fieldOfView = m_fieldOfView;
            if (m_cHittedMoveCurve.IsEnd(m_Frames) == 0) {
                fTemp = m_cHittedMoveCurve.Get(m_Frames);
                m_MainCamera.fieldOfView -= fTemp;
            }
            fTemp = curTransformCamera.localScale.x;
            fCameraWidth = m_fCameraWidth * fTemp;
            // X clamp. If the arena is narrower than two half-widths, the camera centres;
            // otherwise it stays half a view inside each border. Borders at -20 and 20 with a
            // half-width of 6 allow X from -14 to 14.
            if (m_fBorderLeft + fCameraWidth > m_fBorderRight - fCameraWidth) {
                Vector3 temp = m_MainCamera.transform.position;
                temp.x = (m_fBorderLeft + m_fBorderRight) / 2;
                m_MainCamera.transform.position = temp;
            } else {
                if (m_MainCamera.transform.position.x < m_fBorderLeft + fCameraWidth) {
                    Vector3 temp = m_MainCamera.transform.position;
                    temp.x = m_fBorderLeft + fCameraWidth;
                    m_MainCamera.transform.position = temp;
                }    
                if (m_MainCamera.transform.position.x > m_fBorderRight - fCameraWidth) {
                    Vector3 temp = m_MainCamera.transform.position;
                    temp.x = m_fBorderRight - fCameraWidth;
                    m_MainCamera.transform.position = temp;
                }    
            }
            
            float fCameraHeight;
            Vector3 vTempVector;
            Vector3 vTempPos;
            Quaternion vTempRotation_0;
            Quaternion vTempRotation_1;

            switch (Game.Battle.type) {
                case ZM_FIGHT_DATA_TYPE.GOD:
                // God fights tie height and pitch to Z between -23.2 and -13. The factor is (-13 −
                // z) / 10.2, clamped to 0..1, giving height 9 and pitch 35 (31 for GODDESS) at
                // -13, and height 7 and pitch 18 at -23.2. The height adjustment stops after a
                // defeat.
                case ZM_FIGHT_DATA_TYPE.GODDESS: {
                        float fZ = -13;
                        float fZStart = -23.2f;
                        float fZNorm = (fZ - m_MainCamera.transform.position.z) / (fZ - fZStart);
                        if (fZNorm < 0) {
                            fZNorm = 0;
                        } else if (fZNorm > 1) {
                            fZNorm = 1;
                        }
                        if (!m_blStartEnd || Game.PlayerData.m_csFightResult.m_i32FightResult.Get() != 0) {
                            vTempPos = m_MainCamera.transform.position;
                            vTempPos.y = 9 - 2 * fZNorm;
                            m_MainCamera.transform.position = vTempPos;
                        }
                        float fXEndAngle = 35;
                        if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.GODDESS) {
                            fXEndAngle = 31.0f;
                        }
                        vTempRotation_0 = Quaternion.Euler(fXEndAngle, 
                            m_MainCamera.transform.rotation.y, 
                            m_MainCamera.transform.rotation.z);
                        vTempRotation_1 = Quaternion.Euler(18, 
                            m_MainCamera.transform.rotation.y, 
                            m_MainCamera.transform.rotation.z);
                        m_MainCamera.transform.rotation = 
                            Quaternion.Slerp(vTempRotation_0, vTempRotation_1, fZNorm);
                    }
                    break;
                default:
                    // Other modes clamp Z to the borders, shifted by the camera's Z offset and
                    // view height, with one unit of slack on each side.
                    fCameraHeight = m_fCameraHeight * fTemp;
                    fCameraWidth = m_fCameraOffset * fTemp;

                    if (m_MainCamera.transform.position.z < m_fBorderTop + fCameraHeight + fCameraWidth - 1.0f) {
                        vTempVector = m_MainCamera.transform.position;
                        vTempVector.z = m_fBorderTop + fCameraHeight + fCameraWidth - 1.0f;
                        m_MainCamera.transform.position = vTempVector;
                    }
                    if (m_MainCamera.transform.position.z > m_fBorderBottom - fCameraHeight + fCameraWidth + 1.0f) {
                        vTempVector = m_MainCamera.transform.position;
                        vTempVector.z = m_fBorderBottom - fCameraHeight + fCameraWidth + 1.0f;
                        m_MainCamera.transform.position = vTempVector;
                    }
                    break;
            }
        }

        /// <summary>
        /// The health fraction is HP / max HP as a float. The bar is drawn 0.5 above the
        /// controller's height, or 2.5 above the feet without a controller.
        /// </summary>
        public void DrawCharBlood(js_ai_role someScript, Texture2D[] pTextureBlood, ArrayList pBattleArray) {
            Vector3 vPos = someScript.m_vTransform.position;
            if (someScript.m_vCharacterController) {
                vPos.y += someScript.m_vCharacterController.height + 0.5f;
            } else {
                vPos.y += 2.5f;
            }
                
            float fTempHp = 1f * someScript.m_Char.GetHp() / someScript.m_Char.GetMaxHp();
            cCommon.DrawCharBlood(vPos, 40, 10, fTempHp, pTextureBlood[0], pTextureBlood[1]);
        }

        /// <summary>
        /// Capture progress. The player robbing the flag sees the slider until the capture frame.
        /// Everyone else gets a warning about which side is capturing, and it counts as their own
        /// side when the current owner differs from the player's guild index.
        /// </summary>
        public void SetGVGOccupyingSlider() {
            if (m_jsRoleAI == m_cGuildFight.m_AiRoleRob) {
                m_BattleUI.SetGVGOccupyingSlider(true, m_cGuildFight.m_i32RobFrames + m_Frames);
            } else {
                if ((m_cGuildFight.m_i32Onwer == 0 && Game.PlayerData.m_kGVGInfo.m_u16SelfGuildIndex == 1) ||
                    (m_cGuildFight.m_i32Onwer == 1 && Game.PlayerData.m_kGVGInfo.m_u16SelfGuildIndex == 0)) {
                    UI.PromptUI.ShowGVGWarning(ZM_TIPS_INFO.GVG_OUR_SIDE_OCCUPYING, m_cGuildFight.m_AiRoleRob.m_vTransform.name);
                } else {
                    UI.PromptUI.ShowGVGWarning(ZM_TIPS_INFO.GVG_ENEMY_SIDE_OCCUPYING, m_cGuildFight.m_AiRoleRob.m_vTransform.name);
                }
            }
        }

        /// <summary>
        /// A finished capture is sent to the server with the robber's team, followed by the
        /// matching warning and the new capture timer in the UI.
        /// </summary>
        public void GVGOccupyingSucc() {
            m_csStart.m_PlayerData.m_ControlOperate.m_i32Param1 = m_cGuildFight.m_AiRoleRob.m_i32TeamIndex;
            m_csStart.m_PlayerData.m_ControlOperate.m_i32Param2 = 0;
            m_csStart.m_PlayerData.m_ControlOperate.m_i32Param3 = m_Frames; 
            m_csStart.m_PlayerData.m_ControlOperate.m_u32CommandId = ZM_CONTROL_COMMAND.ROB_FLAG_SUCCESS;
            m_csStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CONTROL_COMMAND);
            if ((m_cGuildFight.m_i32Onwer == 0 && Game.PlayerData.m_kGVGInfo.m_u16SelfGuildIndex == 0) ||
                (m_cGuildFight.m_i32Onwer == 1 && Game.PlayerData.m_kGVGInfo.m_u16SelfGuildIndex == 1)) {
                if (m_jsRoleAI == m_cGuildFight.m_AiRoleRob) {
                    UI.PromptUI.ShowGVGWarning(ZM_TIPS_INFO.GVG_SELF_OCCUPIED, "");
                } else {
                    UI.PromptUI.ShowGVGWarning(ZM_TIPS_INFO.GVG_OUR_SIDE_OCCUPIED, m_cGuildFight.m_AiRoleRob.m_vTransform.name);
                }
            } else {
                UI.PromptUI.ShowGVGWarning(ZM_TIPS_INFO.GVG_ENEMY_SIDE_OCCUPIED, m_cGuildFight.m_AiRoleRob.m_vTransform.name);
            }
            m_BattleUI.GVGOccupyingSucc(m_cGuildFight.m_i32Onwer, m_cGuildFight.m_i32CaptureFrames + m_Frames);
        }

        public void GVGOccupyingFail() {
        }

        /// <summary>
        /// Sends kill and death counts while the fight is unresolved (result -1). At frame 1 it
        /// only allocates arrays sized for both teams. Later calls fill them, friendly team first
        /// and enemies after, and send them with the frame, so both team arrays must exist.
        /// </summary>
        private void SendMultiPlayerKillCount() {
            int iFightResult = m_csStart.m_PlayerData.m_csFightResult.m_i32FightResult.Get();
            if (iFightResult != -1) {
                return;
            }
            if (m_Frames == 1) {
                m_csStart.m_PlayerData.m_ControlOperate.m_Data.m_pi32KillNum = new int[m_jsMultiPlayerRoleAI.Length + m_jsMultiPlayerRoleAI2.Length];
                m_csStart.m_PlayerData.m_ControlOperate.m_Data.m_pi32DeadNum = new int[m_jsMultiPlayerRoleAI.Length + m_jsMultiPlayerRoleAI2.Length];
            } else {
                int[] pi32KillNum = m_csStart.m_PlayerData.m_ControlOperate.m_Data.m_pi32KillNum;
                int[] pi32DeadNum = m_csStart.m_PlayerData.m_ControlOperate.m_Data.m_pi32DeadNum;
                for (int i = 0; i < m_jsMultiPlayerRoleAI.Length; i++) {
                    if (m_jsMultiPlayerRoleAI[i] == null)
                        continue;
                    pi32KillNum[i] = m_jsMultiPlayerRoleAI[i].m_i32KillNum.Get();
                    pi32DeadNum[i] = m_jsMultiPlayerRoleAI[i].m_i32DeadNum.Get();
                }

                for (int i = 0; i < m_jsMultiPlayerRoleAI2.Length; i++) {
                    if (m_jsMultiPlayerRoleAI2[i] == null)
                        continue;
                    pi32KillNum[i + m_jsMultiPlayerRoleAI.Length] = m_jsMultiPlayerRoleAI2[i].m_i32KillNum.Get();
                    pi32DeadNum[i + m_jsMultiPlayerRoleAI.Length] = m_jsMultiPlayerRoleAI2[i].m_i32DeadNum.Get();
                }

                m_csStart.m_PlayerData.m_ControlOperate.m_Data.m_i32Frames = m_Frames;

                m_csStart.m_PlayerData.m_ControlOperate.m_u32CommandId = ZM_CONTROL_COMMAND.STATISTICS_DATA;
                m_csStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CONTROL_COMMAND);
            }
        }
}
