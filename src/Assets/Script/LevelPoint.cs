/*
 * Sets up one level marker on a campaign map and the road leading to it. Create (normal or elite
 * campaign) or CreateMulti (party instance) reads player progress and switches on the win,
 * flashing or attempts-left marker objects. Each then calls CreateRoad, which asks the createName
 * delegate for the level info object and places road pieces along a Bezier curve from tsLastPoint
 * to this object. The indices and compainType stored by those entry points are what CreateRoad
 * hands to the delegate, so they must be set first. Remove destroys what CreateRoad built.
 */
using UnityEngine;

public class LevelPoint : MonoBehaviour
{

    /// <summary>
    /// Start of the road curve; only its x and z are used, and it must be assigned whenever the
    /// curve is built.
    /// </summary>
    public Transform tsLastPoint;
    /// <summary>
    /// Replaced by freshly created pieces when the curve is built; otherwise the inspector-assigned
    /// objects are only re-oriented.
    /// </summary>
    public GameObject[] roadPoints;
    /// <summary>
    /// Bezier control points in the x/z plane; one entry is used as both control points, and with
    /// two or more only the first two count.
    /// </summary>
    public Vector2[] curvePoint;
    /// <summary>
    /// Number of curve segments; roadPointNum - 1 road pieces are placed, and values of 1 or less
    /// skip curve building.
    /// </summary>
    public int roadPointNum;

    //普通闪光 点和胜利 点
    public GameObject bossLevelWin;     //boss胜利
    public GameObject bossLevelNew;     //boss闪光

    public GameObject eliteLevelWin;    //精英胜利
    public GameObject eliteLevelNew;    //精英闪光

    public GameObject normalLevelWin;   //普通胜利
    public GameObject normalLevelNew;   //普通闪光

    /// <summary>
    /// Toggled from outside through ChangeNewOpen; Create and CreateMulti do not touch it.
    /// </summary>
    public GameObject newOpen;          //新关卡开放标记.

    /// <summary>
    /// Shown by CreateMulti when today's fight count is below the server's daily limit;
    /// unionLevelNoTime is shown otherwise.
    /// </summary>
    public GameObject unionLevelHaveTime;   //有次数
    public GameObject unionLevelNoTime;     //无次数

    private int _bigcopyindex;
    private int _smallIndex;
    private int index;

    /// <summary>
    /// Stays -1 until Create or CreateMulti runs, and is passed to the createName delegate to say
    /// which campaign the level belongs to.
    /// </summary>
    int compainType = -1;


    Bezier myBezier;

    //关卡信息信息
    GameObject goLevelMsg;

    /// <summary>
    /// When false, CreateRoad builds no pieces and Remove leaves roadPoints alone.
    /// </summary>
    public bool useCurve = true;

    /// <summary>
    /// Null before CreateRoad has run and again after Remove.
    /// </summary>
    public GameObject BarrierBtn
    {
        get { return goLevelMsg; }
    }

    //初始化每个关卡
    public void Create(int bigcopyindex,int smallIndex,int ct,CreateName createName,GameObject roadPrefab)
    {
        // Stored first because CreateRoad reads these fields when it invokes the delegate.
        _bigcopyindex = bigcopyindex;
        _smallIndex = smallIndex;
        compainType = ct;

        int num = 0;
        int intPro;

        cs_campaign_normal_data cpDataEx;
        cs_table tbCp=dbc.m_Table;
       
        int 	type;                //关卡类型. 
        cs_level_panel spData = null;

        // Any other campaign type sets no marker and ends up with an empty level name.
        if (compainType== (int)EM_CAMPAIGN_TYPE.EM_CAMPAIGN_TYPE_NORMAL)
        {
            // intPro starts as the chapter progress, clamped to the chapter count, and
            // bigcopyindex < intPro means the whole chapter is finished.
            intPro = Game.PlayerData.m_i32CampaignNormalProgress;
            if (intPro > Game.PlayerData.m_i32CampaignNormalNum)
            {
                intPro = Game.PlayerData.m_i32CampaignNormalNum;
            }

            // The level's table type picks which marker pair is used: normal, elite or boss.
            type = tbCp.GetLevelNormalType((uint)bigcopyindex, smallIndex);
            spData = Game.PlayerData.GetLevelNormalPanel((uint)bigcopyindex, smallIndex);

            switch (type)
            {
                case (int)EM_TableLevel.EM_TABLE_LEVEL_NORMAL:
                    // Every level in a finished chapter shows its win marker, whatever its
                    // smallIndex.
                    if (bigcopyindex < intPro)
                    {
                        //已完成
                        normalLevelNew.SetActive(false);
                        normalLevelWin.SetActive(true);

                        bossLevelNew.SetActive(false);
                        bossLevelWin.SetActive(false);
                    }
                    else
                    {
                        //已经通过的最大关卡.
                        intPro = Game.PlayerData.m_pCampaignNormal[bigcopyindex].m_i32LevelProgress + 1;
                        // Progress + 1, clamped to the level total. With progress 2 of 5, intPro
                        // is 3: levels 0 and 1 show as won and levels 2 to 4 flash. With progress
                        // 5 of 5, intPro is 5, so only level 4 flashes.
                        if (intPro > Game.PlayerData.m_pCampaignNormal[bigcopyindex].m_i32LevelTotal)
                        {
                            intPro = Game.PlayerData.m_pCampaignNormal[bigcopyindex].m_i32LevelTotal;
                        }

                        // Levels below intPro - 1 are won; the current level and any beyond it
                        // show the flashing marker.
                        if (smallIndex < intPro - 1)
                        {
                            normalLevelNew.SetActive(false);
                            normalLevelWin.SetActive(true);

                            bossLevelNew.SetActive(false);
                            bossLevelWin.SetActive(false);
                        }
                        else
                        {
                            normalLevelNew.SetActive(true);
                            normalLevelWin.SetActive(false);

                            bossLevelNew.SetActive(false);
                            bossLevelWin.SetActive(false);
                        }
                    }
                    break;

                case (int)EM_TableLevel.EM_TABLE_LEVEL_ELITE:
                    if (bigcopyindex < intPro)
                    {
                        //已完成
                        eliteLevelNew.SetActive(false);
                        eliteLevelWin.SetActive(true);

                        bossLevelNew.SetActive(false);
                        bossLevelWin.SetActive(false);
                    }
                    else
                    {
                        //已经通过的最大关卡.
                        intPro = Game.PlayerData.m_pCampaignNormal[bigcopyindex].m_i32LevelProgress + 1;
                        if (intPro > Game.PlayerData.m_pCampaignNormal[bigcopyindex].m_i32LevelTotal)
                        {
                            intPro = Game.PlayerData.m_pCampaignNormal[bigcopyindex].m_i32LevelTotal;
                        }

                        if (smallIndex < intPro - 1)
                        {
                            eliteLevelNew.SetActive(false);
                            eliteLevelWin.SetActive(true);

                            bossLevelNew.SetActive(false);
                            bossLevelWin.SetActive(false);
                        }
                        else
                        {
                            eliteLevelNew.SetActive(true);
                            eliteLevelWin.SetActive(false);

                            bossLevelNew.SetActive(false);
                            bossLevelWin.SetActive(false);
                        }
                    }
                    break;
                // A boss level switches off the normal markers and uses the boss pair in place of
                // them.
                case (int)EM_TableLevel.EM_TABLE_LEVEL_BOSS:

                    if (bigcopyindex < intPro)
                    {
                        //已完成
                        normalLevelNew.SetActive(false);
                        normalLevelWin.SetActive(false);

                        bossLevelNew.SetActive(false);
                        bossLevelWin.SetActive(true);
                    }
                    else
                    {
                        //已经通过的最大关卡.
                        intPro = Game.PlayerData.m_pCampaignNormal[bigcopyindex].m_i32LevelProgress + 1;
                        if (intPro > Game.PlayerData.m_pCampaignNormal[bigcopyindex].m_i32LevelTotal)
                        {
                            intPro = Game.PlayerData.m_pCampaignNormal[bigcopyindex].m_i32LevelTotal;
                        }

                        if (smallIndex < intPro - 1)
                        {
                            normalLevelNew.SetActive(false);
                            normalLevelWin.SetActive(false);

                            bossLevelNew.SetActive(false);
                            bossLevelWin.SetActive(true);
                        }
                        else
                        {
                            normalLevelNew.SetActive(false);
                            normalLevelWin.SetActive(false);

                            bossLevelNew.SetActive(true);
                            bossLevelWin.SetActive(false);
                        }
                    }
                    break;
            }
            cpDataEx = Game.PlayerData.m_pCampaignNormal[bigcopyindex];
            num = Game.PlayerData.m_pCampaignNormal[bigcopyindex].m_i32LevelStarNum[smallIndex];
        }
        else if (compainType == (int)EM_CAMPAIGN_TYPE.EM_CAMPAIGN_TYPE_ELITE)
        {
            // Same progress logic as the normal campaign, but read from the elite chapter count
            // and m_pCampaignElite.
            intPro = Game.PlayerData.m_i32CampaignEliteProgress;
            if (intPro > Game.PlayerData.m_i32CampaignEliteNum)
            {
                intPro = Game.PlayerData.m_i32CampaignEliteNum;
            }

            type = tbCp.GetLevelEliteType((uint)bigcopyindex, smallIndex);
            spData = Game.PlayerData.GetLevelElitePanel((uint)bigcopyindex, smallIndex);

            switch (type)
            {
                case (int)EM_TableLevel.EM_TABLE_LEVEL_NORMAL:
                    if (bigcopyindex < intPro)
                    {
                        //已完成
                        normalLevelNew.SetActive(false);
                        normalLevelWin.SetActive(true);

                        bossLevelNew.SetActive(false);
                        bossLevelWin.SetActive(false);
                    }
                    else
                    {
                        //已经通过的最大关卡.
                        intPro = Game.PlayerData.m_pCampaignElite[bigcopyindex].m_i32LevelProgress + 1;
                        if (intPro > Game.PlayerData.m_pCampaignElite[bigcopyindex].m_i32LevelTotal)
                        {
                            intPro = Game.PlayerData.m_pCampaignElite[bigcopyindex].m_i32LevelTotal;
                        }

                        if (smallIndex < intPro - 1)
                        {
                            normalLevelNew.SetActive(false);
                            normalLevelWin.SetActive(true);

                            bossLevelNew.SetActive(false);
                            bossLevelWin.SetActive(false);
                        }
                        else
                        {
                            normalLevelNew.SetActive(true);
                            normalLevelWin.SetActive(false);

                            bossLevelNew.SetActive(false);
                            bossLevelWin.SetActive(false);
                        }
                    }
                    break;

                // In the elite campaign the boss case clears the elite pair instead of the normal
                // pair.
                case (int)EM_TableLevel.EM_TABLE_LEVEL_ELITE:
                    if (bigcopyindex < intPro)
                    {
                        //已完成
                        eliteLevelNew.SetActive(false);
                        eliteLevelWin.SetActive(true);

                        bossLevelNew.SetActive(false);
                        bossLevelWin.SetActive(false);
                    }
                    else
                    {
                        //已经通过的最大关卡.
                        intPro = Game.PlayerData.m_pCampaignElite[bigcopyindex].m_i32LevelProgress + 1;
                        if (intPro > Game.PlayerData.m_pCampaignElite[bigcopyindex].m_i32LevelTotal)
                        {
                            intPro = Game.PlayerData.m_pCampaignElite[bigcopyindex].m_i32LevelTotal;
                        }

                        if (smallIndex < intPro - 1)
                        {
                            eliteLevelNew.SetActive(false);
                            eliteLevelWin.SetActive(true);

                            bossLevelNew.SetActive(false);
                            bossLevelWin.SetActive(false);
                        }
                        else
                        {
                            eliteLevelNew.SetActive(true);
                            eliteLevelWin.SetActive(false);

                            bossLevelNew.SetActive(false);
                            bossLevelWin.SetActive(false);
                        }
                    }
                    break;
                case (int)EM_TableLevel.EM_TABLE_LEVEL_BOSS:

                    if (bigcopyindex < intPro)
                    {
                        //已完成
                        eliteLevelNew.SetActive(false);
                        eliteLevelWin.SetActive(false);

                        bossLevelNew.SetActive(false);
                        bossLevelWin.SetActive(true);
                    }
                    else
                    {
                        //已经通过的最大关卡.
                        intPro = Game.PlayerData.m_pCampaignElite[bigcopyindex].m_i32LevelProgress + 1;
                        if (intPro > Game.PlayerData.m_pCampaignElite[bigcopyindex].m_i32LevelTotal)
                        {
                            intPro = Game.PlayerData.m_pCampaignElite[bigcopyindex].m_i32LevelTotal;
                        }

                        if (smallIndex < intPro - 1)
                        {
                            eliteLevelNew.SetActive(false);
                            eliteLevelWin.SetActive(false);

                            bossLevelNew.SetActive(false);
                            bossLevelWin.SetActive(true);
                        }
                        else
                        {
                            eliteLevelNew.SetActive(false);
                            eliteLevelWin.SetActive(false);

                            bossLevelNew.SetActive(true);
                            bossLevelWin.SetActive(false);
                        }
                    }
                    break;
            }

            cpDataEx = Game.PlayerData.m_pCampaignElite[bigcopyindex];
            num = Game.PlayerData.m_pCampaignElite[bigcopyindex].m_i32LevelStarNum[smallIndex];
        }

        // A missing panel entry leaves the name empty, and the delegate still runs.
        string lvname = string.Empty;

        if (spData != null)
        {
            lvname = spData.m_szName;
        }

        // Runs after the markers are set, so the info object and road are built even for the
        // hidden first level.
        CreateRoad(lvname, createName, roadPrefab);

        //第一关 只显示一个Object
        if (compainType == (int)EM_CAMPAIGN_TYPE.EM_CAMPAIGN_TYPE_NORMAL && bigcopyindex == 0 && smallIndex == 0)
        {
            // Only the object itself is hidden; road pieces are parented to transform.parent, so
            // they are not deactivated with it.
            this.gameObject.SetActive(false);
        }

        AddCollider();
    }

    void AddCollider()
    {


    }

    /// <summary>
    /// Works independently of the progress markers set in Create.
    /// </summary>
    public void ChangeNewOpen(bool b)
    {
        newOpen.SetActive(b);
    }

    //集团副本
    public void CreateMulti(int ids,CreateName createName,GameObject roadPrefab)
    {
        // _bigcopyindex is not set here and keeps whatever value it already held (0 on a fresh
        // component) when it reaches the delegate.
        _smallIndex = ids;
        // Passed to the createName delegate as the campaign type for party instances.
        compainType = 7;
        CreateRoad(dbc.m_Table.GetLevelPartyInstanceName((uint)ids), createName, roadPrefab);

        //显示隐藏 有无次数.
        if (Game.PlayerData.m_TeamCampaignInfo.m_i32FightTimes[ids] < Game.PlayerData.m_csServerConfig.PartyInstanceTimesPerDay)
        {
            // Exactly one of the two attempts markers is active after this check.
            unionLevelHaveTime.SetActive(true);
            unionLevelNoTime.SetActive(false);
        }
        else
        {
            unionLevelHaveTime.SetActive(false);
            unionLevelNoTime.SetActive(true);
        }

        AddCollider();
    }

    private void CreateRoad(string nm,CreateName createName,GameObject roadPrefab)
    {
        // The delegate receives this transform and returns the info object later exposed through
        // BarrierBtn and destroyed by Remove.
        goLevelMsg = createName.Invoke(compainType, _bigcopyindex, _smallIndex, nm, transform);

        int indx = 0;
        //贝塞尔 点位置
        if (useCurve && roadPointNum > 1)
        {
            // The curve runs in the ground plane: y is dropped here and restored from this
            // object's height when the pieces are placed.
            Vector2 start = new Vector2(tsLastPoint.transform.position.x, tsLastPoint.transform.position.z);
            Vector2 end = new Vector2(transform.position.x, transform.position.z);

            // Only interior points are created. With roadPointNum 4, t takes the values 0.25, 0.5
            // and 0.75, giving three pieces and neither endpoint.
            roadPoints = new GameObject[roadPointNum - 1];
            indx = 1;

            while (indx < roadPointNum)
            {
                GameObject roads = (GameObject)Instantiate(roadPrefab);
                roads.transform.parent = transform.parent;
                // Spacing in curve parameter t; indx * speed stays strictly between 0 and 1.
                float speed = 1.0f / roadPointNum;

                Vector2 v2;
                // An empty curvePoint array would fail on curvePoint[0], so at least one control
                // point is required when the curve is built.
                if (curvePoint.Length == 1)
                {
                    v2 = Bezier.V2Bezier(start, curvePoint[0], curvePoint[0], end, indx * speed);
                }
                else
                {
                    v2 = Bezier.V2Bezier(start, curvePoint[0], curvePoint[1], end, indx * speed);
                }

                // Every piece sits at this level point's height, not at the height of tsLastPoint.
                Vector3 pos = new Vector3(v2.x, transform.position.y, v2.y);

                roads.transform.position = pos;
                // Fixed world-facing scale of 10 on every axis.
                roads.transform.localScale = new Vector3(10.0f, 10.0f, 10.0f);
                roadPoints[indx - 1] = roads;

                indx++;
            }
        }


        //路线朝向
        indx = 0;
        // Runs even when no curve was built, turning the inspector-assigned roadPoints toward one
        // another.
        while (indx < roadPoints.Length)
        {
            // Each piece faces the next one, and the last faces this level point, so the road
            // points from tsLastPoint toward the level.
            if (indx != roadPoints.Length - 1)
                roadPoints[indx].transform.LookAt(roadPoints[indx + 1].transform.position);
            else
                roadPoints[indx].transform.LookAt(transform.position);

            indx++;
        }
    }

    public void Remove()
    {
        //---显示信息
        if (goLevelMsg != null)
        {
            // The LevelMsg component gets its own Remove call before its object is destroyed.
            goLevelMsg.GetComponent<LevelMsg>().Remove();
            GameObject.Destroy(goLevelMsg);
            // Cleared so BarrierBtn returns null and a repeated Remove skips this block.
            goLevelMsg = null;
        }

        //路径点
        if (useCurve && roadPointNum > 1)
        {
            // The same condition as in CreateRoad, so only pieces that CreateRoad instantiated are
            // destroyed.
            for (int i = 0; i < roadPoints.Length; i++)
            {
                GameObject go = roadPoints[i];
                GameObject.Destroy(go);
            }
        }
    }
}
