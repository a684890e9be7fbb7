/*
 * Drives the scrollable campaign map. It instantiates the normal or elite map prefab, fills its
 * level slots chapter by chapter from the player's progress, and lets mouse drags and swipes pan
 * the map camera within fixed bounds. Create must run first: it sets the frame transforms, calls
 * Init, builds the levels and parks the camera on the newest level, whose clamped x also becomes
 * the right scroll limit. Each frame Update turns mouse state into gesture events, and
 * GestureHandle either pans directly for drags or starts a position tween for swipes. Every camera
 * move re-lays the level buttons in UI space, and Remove tears everything down.
 */
using UnityEngine;

public class BigMapSystem : MonoBehaviour
{
	#region public parameter
	/// <summary>
	/// Camera limits: x bounds the camera's local x and the y component bounds its local z, as
	/// applied in MapCameraPos, MoveToLevel and Create.
	/// </summary>
	public Vector2 leftBottom;
	public Vector2 rightTop;			
	public float rate = 10f;								//旋转与平移的灵敏度
	public float ScrollWidth = 40f;						//滑动地图时每一次滑动带动相机的移动距离
	public int ScrollNum = 3;								//当手指滑动的速度较快时的滑动次数
	#endregion
	#region private parameter
	/// <summary>
	/// Gesture tracker fed by Update; GestureHandle reads its m_Event, begin and end positions,
	/// horizontal offset and swipe distance.
	/// </summary>
	private cs_gestures mGestures = new cs_gestures();
    private bool mInitPrePos = false;            //是否可以初始化移动的前一点

	//相机移动的边界变量
	private float mCameraRight;                   //大地图相机变化坐标的右边界保存变量

    //跟随大地图功能
	private Camera mMapCamera;						//大地图的camera
	private Camera mPromptCamera;					//提示的camera 该ui应该置于大地图之上

	private LevelPoint[] mBarrierPoints = null;	//本大地图的关卡数组
	private MapBarriers mBarrierParent;			//大地图预设标记
	private Transform mBottomLeft;					//用于设置关卡的名字
	private Transform mListRoot;					//放置关卡的总父路径节点
	private Transform mTopLeft;					//放置大地图的左上节点その可见范围的左上节点
	private Transform mBottomRight;					//放置大地图的右下节点その可见范围的右下节点
	/// <summary>
	/// Next unfilled slot in mBarrierPoints; it keeps counting across chapters during Create, so
	/// chapters occupy consecutive slots, and UnInit resets it to 0.
	/// </summary>
	private int mIndex = 0;						//大地图创建的ID索引

	//移动过程中需要用到的变量 
	private Vector3 mPrePos;						//前个坐标 
	/// <summary>
	/// Scratch vector shared by CheckPos and the swipe branch of GestureHandle, so the swipe branch
	/// assigns it only after its CheckPos calls have returned.
	/// </summary>
	private Vector3 mPos;							//坐标缓存 
	private Ray mRay;

	private RaycastHit mRayHit;

    //使用ngui控制
	/// <summary>
	/// 快速平移功能所需要的TweenPosition
	/// 彻底解决后期的BUG问题
	/// </summary>
	private TweenPosition mTweenPos;
    #endregion
    //*******************************************************************************************
	#region  public functions
	// Update is called once per frame
	void Update () 
	{
		// Nothing runs until Create has supplied the frame transforms and Init has built the map;
		// UnInit nulls them again, so the component idles after Remove.
		if (mBarrierParent == null || GameUI.UICamera == null || mListRoot == null || mTopLeft == null || mBottomRight == null)
		{
			return;
		}

		// mTweenPos is non-null only while a swipe tween is moving the camera; the tween bypasses
		// MapCameraPosUpdate, so the labels are re-laid out here every frame.
		if (mTweenPos != null)
		{
			//比NGUI低了1帧
			UpdateNamePosition(false);
		}

		//按下鼠标事件
		if (Input.GetMouseButtonDown(0))
		{
			mGestures.Began();			
		}
		else if(Input.GetMouseButton(0))
		{
			//移动鼠标的事件
			mGestures.Moved();						
		}
		else if(Input.GetMouseButtonUp(0))
		{
			//增加了 鼠标弹起事件
			mGestures.Ended();
		}
		else
		{
			// With no mouse button pressed, held or released this frame, no gesture is handled.
			return;
		}
		GestureHandle();
	}

	/// <summary>
	/// 处理控制大地图上次类型的滑动カメラ的关注点位置
	/// </summary>
	private void GestureHandle()
	{
		switch (mGestures.m_Event)
		{
		// A press inside the map records the start point and stops any running swipe tween, so
		// dragging takes over. A press outside sets mInitPrePos, so the first in-map move only
		// records a start point instead of jumping the camera.
		case GESTURES_TYPE.BEGAN:
			//按下的事件											
			if(CheckPos(Input.mousePosition))
			{
				mPrePos = Input.mousePosition;
				mInitPrePos = false;
				if (mTweenPos != null)
				{
					mTweenPos.enabled = false;
					mTweenPos = null;
				}
			}
			else
			{
				mInitPrePos = true;
			}
			break;
		// Drags and releases pan directly by the pointer delta since the previous event.
		case GESTURES_TYPE.MOVED:
			//划动
		case GESTURES_TYPE.ENDED:
			//弹起
			if (CheckPos(Input.mousePosition)) 
			{
				MapCameraUpdate(Input.mousePosition);
			}
			break;
		// A swipe counts if either its current or its starting point lies in the map. The camera
		// moves against the swipe direction by ScrollWidth, or by ScrollWidth*ScrollNum once the
		// swipe spans at least three swipe distances; the defaults 40 and 3 give a 120-unit jump.
		case GESTURES_TYPE.SWIPE:
			//根据手指滑动的速度确定
			if(CheckPos(Input.mousePosition) || CheckPos(mGestures.m_BeginPosition))
			{
				mPos = mMapCamera.transform.localPosition;
				if (Vector2.Distance(mGestures.m_EndPosition, mGestures.m_BeginPosition) < mGestures.m_iSwipeDist * 3)
				{
					mPos.x += mGestures.m_iOffsetX > 0 ? - ScrollWidth : ScrollWidth;
				}
				else
				{
					mPos.x += (mGestures.m_iOffsetX > 0 ? - ScrollWidth : ScrollWidth) * ScrollNum;
				}
                // Clamped with mCameraRight, so a swipe never passes the newest level.
                mPos = MapCameraPos(mCameraRight, mPos);
                if (mPos != mMapCamera.transform.localPosition)
                {
					// Duration is 0.4 s per ScrollWidth actually travelled: a full 120-unit jump
					// takes 1.2 s, one clipped to 40 units takes 0.4 s. A clamp that leaves the
					// camera where it is starts no tween.
					mTweenPos = TweenPosition.Begin (mMapCamera.gameObject, Mathf.Abs (mPos.x - mMapCamera.transform.localPosition.x) / ScrollWidth * 0.4f, mPos);
                }
			}
			break;
		default:
			break;
		}
	}
    #endregion
    #region  private functions

	/// <summary>
	/// 启用了NGUI中的TweenPosition功能 完美解决了Tween不精确与到达指定位置后不动的问题
	/// </summary>
	private void TweenPosFinish()
	{
		// Runs when the swipe tween ends; clearing the marker stops the per-frame relayout in
		// Update, and the labels are placed once at the final position.
		mTweenPos = null;
		UpdateNamePosition(false);
	}

	/// <summary>
	/// 检测当前的触控是否在该大地图区域内
	/// 包含了大地图关卡区块以及大地图的范围框
	/// </summary>
	private bool CheckPos(Vector3 pos)
	{
		//先检测是否为弹窗
		if (mPromptCamera != null)
		{
			// Any hit through the prompt camera means a popup covers this point, so the map
			// ignores it.
			mRay = mPromptCamera.ScreenPointToRay (pos);
			if(Physics.Raycast(mRay, out mRayHit))
			{
				//弹窗不为空 需很弹窗的碰撞根节点进行判断 如果不相同则不认为是地图上的触碰点
				return false;
			}
		}

		//判断触摸点是否直接为大地图
		mRay = GameUI.UICamera.ScreenPointToRay (pos);
		// A UI hit counts only if the collider's parent is mListRoot, where CreateLevelName puts
		// the level labels; any other UI element blocks the map.
		if (Physics.Raycast(mRay, out mRayHit))
		{
			//大地图中关卡类型点被统一放置在Pool_Buttons上
			if (mRayHit.collider.gameObject.transform.parent != mListRoot)
			{
				return false;
			}
		}

		//此处进行除射线外完善 为了保证后期大地图拖动不会穿透大地图外框
		mPos = GameUI.UICamera.WorldToScreenPoint(mTopLeft.position);
		// The point must also lie inside the frame. Screen y grows upward, so the point must be
		// right of and below the top-left corner's projection, and left of and above the
		// bottom-right corner's.
		if (pos.x < mPos.x || pos.y > mPos.y)
		{
			return false;
		}
		mPos = GameUI.UICamera.WorldToScreenPoint(mBottomRight.position);
		if (pos.x > mPos.x || pos.y < mPos.y)
		{
			return false;
		}
		//只要触摸点没有被弹窗遮挡 那么所有如果触摸到大地图关卡以及落到大地图范围内都能起效
		return true;
	}

	/// <summary>
	/// 大地图拖动事件分发函数
	/// </summary>
	private void MapCameraUpdate(Vector3 pos)
	{
		// mInitPrePos set means the press began outside the map, so this call only stores a start
		// point. Otherwise the camera moves opposite the pointer, scaled by 1/rate: with rate 10,
		// dragging 50 px right lowers x by 5 and dragging 30 px up lowers z by 3, while y is kept.
		if (!mInitPrePos)
		{
			mInitPrePos = false;
			//右负
			mPrePos.x = - (pos.x - mPrePos.x) / rate + mMapCamera.transform.localPosition.x;
			//下正
			mPrePos.z = - (pos.y - mPrePos.y) / rate + mMapCamera.transform.localPosition.z;
			//上负
			mPrePos.y = mMapCamera.transform.localPosition.y;
			MapCameraPosUpdate(MapCameraPos(mCameraRight, mPrePos));
		}
		// Every call ends by making the current pointer the base for the next delta.
		mInitPrePos = false;
		mPrePos = pos;
	}

    /// <summary>
    /// 对大地图的初始化
    /// </summary>
    private void Init(int iInstaceType)
    {
		GameObject gameObject = null;
		// Type 0 loads the normal map prefab and any other value loads the elite one; both
		// instances get the same name.
		if (iInstaceType == 0) 
		{
			gameObject = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/BigMap/", "NormalMapBarrier")) as GameObject;
			gameObject.name = "MapBarrier";
		}
		else
		{
			gameObject = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/BigMap/", "EliteMapBarrier")) as GameObject;
			gameObject.name = "MapBarrier";
		}
		gameObject.transform.parent = transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		mBarrierParent = gameObject.GetComponent<MapBarriers>();

		//读取部分初始化
		mBarrierPoints = mBarrierParent.BarrierPoints;
		mMapCamera = mBarrierParent.MapCamera;
		// The camera gets a tween component whose finish callback is TweenPosFinish. It is then
		// disabled and the reference dropped, because mTweenPos marks a running swipe only.
		mTweenPos = mMapCamera.gameObject.AddComponent<TweenPosition>();
		mTweenPos.SetOnFinished(new EventDelegate(new EventDelegate.Callback(TweenPosFinish)));
		mTweenPos.enabled = false;
		mTweenPos = null;
		mPromptCamera = UI.PromptUI.GetComponent<Camera>();
    }

    /// <summary>
    /// 卸载大地图
    /// </summary>
    private void UnInit()
    {
        // Requires a prior Create, which is what sets mBarrierPoints.
        for (int i = 0; i < mBarrierPoints.Length; i++)
        {
            mBarrierPoints[i].Remove();
        }
        mListRoot = null;
        mTopLeft = null;
        mBottomRight = null;
        mBarrierPoints = null;
        mMapCamera = null;
        mPromptCamera = null;
        mTweenPos = null;
        mBottomLeft = null;
        mIndex = 0;
        // The map prefab instance and the children of its level list are destroyed last.
        if (mBarrierParent != null)
        {
            GameUITool.DestroyChildren(mBarrierParent.ListRoot);
            GameUITool.Destroy(mBarrierParent.gameObject);
            mBarrierParent = null;
        }
    }

	/// <summary>
	/// 得到大地图关卡的坐标系（章节）
	/// </summary>
	public Transform GetLevelTransform(int levelIndex)
	{
		// Indexes at or past the slot count yield null.
		if (levelIndex >= mBarrierPoints.Length)
		{
			return null;
		}
		return mBarrierPoints[levelIndex].transform;
	}

	/// <summary>
	/// 大地图镜头移动至某一远点关卡
	/// </summary>
	/// <param name="toIndex">关卡下标</param>
	public void MoveToLevel(int toIndex)
	{
		// Aims at the level's x and 30 units below its z, clamped to the z limits. MapCameraPos
		// then caps x at mCameraRight, so a level at x 300 with a right limit of 200 leaves the
		// camera at x 200.
		float z = mBarrierPoints[toIndex].transform.position.z - 30;
		z = z < leftBottom.y ? leftBottom.y : z;
		z = z > rightTop.y ? rightTop.y : z;
        MapCameraPosUpdate(MapCameraPos(mCameraRight, new Vector3(mBarrierPoints[toIndex].transform.position.x, mMapCamera.transform.localPosition.y, z)));
	}


    /// <summary>
    /// 创建地图关卡
    /// </summary>
    /// <param name="ct">0为副本模式 1为精英模式</param>
	public void Create(int ct, Transform listRoot, Transform topLeft, Transform bottomRight)
	{
		// These transforms must be set before Init and the level loop, because CheckPos,
		// CreateLevelName and UpdateNamePosition read them.
		mListRoot = listRoot;
		mTopLeft = topLeft;
		mBottomRight = bottomRight;
		// Anchor found by a fixed scene path; its local position is the UI coordinate that screen
		// x 0 and screen y 0 map to when labels and buttons are placed.
		mBottomLeft = GameObject.Find("UIRoot/UICamera/BigMapBottomLeft").transform;

		Init(ct);

		// All preset slots start hidden; the chapter loop shows only the slots it fills.
		for (int i = 0; i < mBarrierPoints.Length; i++)
		{
			mBarrierPoints[i].gameObject.SetActive(false);
		}

		//大地图创建数据中心
		int index = 0;
		GameObject roadPrefab = csCommon.LoadObject (cs_asset_bundle.m_UiBundle, "UI/City/BigMap/", "RoadPoint") as GameObject;
		// Types 0 and 1 fill chapters from index 0 until the per-chapter Create returns false; any
		// other type creates no levels.
		switch (ct)
		{
		case 0:
			//关卡创建
			while (Create(index, ct, roadPrefab))
			{
				index++;
			}
			break;
		case 1:
			while (Create(index, ct, roadPrefab))
			{
				index++;
			}
			break;
		case 7:
			break;
		default:
			break;
		}
		
		//设置镜头的第一次停留点
		int lastIndex = Mathf.Max(mIndex - 1, 0);
		float z =  mBarrierPoints[lastIndex].transform.position.z - 30;
		z = z < leftBottom.y ? leftBottom.y : z;
		z = z > rightTop.y ? rightTop.y : z;
		Vector3 pos = MapCameraPos (rightTop.x, new Vector3 (mBarrierPoints [lastIndex].transform.position.x, mMapCamera.transform.localPosition.y, z));
        mCameraRight = pos.x;
		MapCameraPosUpdate(pos);
	}

	/// <summary>
	/// 创建剧情关卡数据中心
	/// </summary>
    /// <returns>返回bool值是否应该继续进行下次的道具创建</returns>
    public bool Create(int bigcopyindex, int compainType, GameObject roadPrefab)
	{
		// progress is how many levels of the chapter to show: the cleared levels plus the next
		// one, capped at the chapter total. For example, progress 4 of 10 shows 5 levels and 10 of
		// 10 shows 10. A chapter index past the campaign array returns false, and any type other
		// than 0 or 1 leaves progress 0.
		int progress = 0;
		int index = 0;

		//节约循环次数
		if (compainType == 0)
		{
			if (bigcopyindex >= Game.PlayerData.m_pCampaignNormal.Length)
			{
				return false;
			}
			progress = Game.PlayerData.m_pCampaignNormal [bigcopyindex].m_i32LevelProgress + 1;
			if (progress > Game.PlayerData.m_pCampaignNormal [bigcopyindex].m_i32LevelTotal)
			{
                progress = Game.PlayerData.m_pCampaignNormal[bigcopyindex].m_i32LevelTotal;
			}
		}
		else if (compainType == 1)
		{
			if (bigcopyindex >= Game.PlayerData.m_pCampaignElite.Length)
			{
				return false;
			}
			progress = Game.PlayerData.m_pCampaignElite [bigcopyindex].m_i32LevelProgress + 1;
			if (progress > Game.PlayerData.m_pCampaignElite [bigcopyindex].m_i32LevelTotal)
			{
                progress = Game.PlayerData.m_pCampaignElite[bigcopyindex].m_i32LevelTotal;
			}
		}

		// isContinue stays false when no level is created, for example in a chapter whose total is
		// 0, and that ends the caller's loop.
		bool isContinue = false;
		// index counts levels within this chapter, while mIndex is the global slot.
		while (mIndex < mBarrierPoints.Length)
		{
			if (index >= progress)
			{
				break;
			}
            LevelPoint barrierPoint = mBarrierPoints [mIndex];
			if (compainType == 0)
			{
                // A normal level whose required main task progress exceeds the player's stops
                // creation of this chapter and of all later ones.
                if (dbc.m_Table.GetLevelNormalTaskProgress((uint)bigcopyindex, index) > Game.PlayerData.m_i32MainTaskProgress)
                {
					isContinue = false;
					break;
				}

				//当多关卡数超出单张大地图关卡数引用对象时
				if(mIndex != 0)
				{
					mBarrierPoints[mIndex] = Instantiate(mBarrierPoints[0]) as LevelPoint;
					mBarrierPoints[mIndex].transform.parent = mBarrierParent.ListRoot;
					mBarrierPoints[mIndex].transform.localPosition = barrierPoint.transform.localPosition;
					mBarrierPoints[mIndex].transform.localRotation = barrierPoint.transform.localRotation;
					mBarrierPoints[mIndex].transform.localScale = barrierPoint.transform.localScale;
                    mBarrierPoints[mIndex].name = barrierPoint.name;
					mBarrierPoints[mIndex].tsLastPoint = barrierPoint.tsLastPoint;

					mBarrierPoints[mIndex].useCurve = barrierPoint.useCurve;
                    // A new array is allocated, so the clone's curve points are separate from the
                    // preset's.
                    mBarrierPoints[mIndex].curvePoint = new Vector2[barrierPoint.curvePoint.Length];
					for (int i = 0; i < barrierPoint.curvePoint.Length; i++)
					{
						mBarrierPoints[mIndex].curvePoint[i] = new Vector2(barrierPoint.curvePoint[i].x, barrierPoint.curvePoint[i].y);
					}

					mBarrierPoints[mIndex].roadPointNum = barrierPoint.roadPointNum;

					Destroy(barrierPoint);
                    barrierPoint = mBarrierPoints[mIndex];
				}
                barrierPoint.gameObject.SetActive(true);
                // Builds the level and passes CreateLevelName so the level can create its label.
                barrierPoint.Create(bigcopyindex, index, compainType, CreateLevelName, roadPrefab);
                isContinue = true;
				// The player's current level in the current chapter is marked as newly opened and
				// ends all creation; its slot is still consumed.
				if (index == Game.PlayerData.m_pCampaignNormal[bigcopyindex].m_i32LevelProgress
					&& bigcopyindex == Game.PlayerData.m_i32CampaignNormalProgress)
				{
					barrierPoint.ChangeNewOpen(true);
					isContinue = false;
					mIndex++;
					break;
				}
				barrierPoint.ChangeNewOpen(false);
            }
			else 
			{
				// Elite levels have no main task gate; otherwise this branch mirrors the normal
				// one, using elite progress.
				isContinue = true;

				//当多关卡数超出单张大地图关卡数引用对象时
				if(mIndex != 0)
				{
					mBarrierPoints[mIndex] = Instantiate(mBarrierPoints[0]) as LevelPoint;
					mBarrierPoints[mIndex].transform.parent = mBarrierParent.ListRoot;
					mBarrierPoints[mIndex].transform.localPosition = barrierPoint.transform.localPosition;
					mBarrierPoints[mIndex].transform.localRotation = barrierPoint.transform.localRotation;
					mBarrierPoints[mIndex].transform.localScale = barrierPoint.transform.localScale;
					mBarrierPoints[mIndex].name = barrierPoint.name;
					mBarrierPoints[mIndex].tsLastPoint = barrierPoint.tsLastPoint;

					mBarrierPoints[mIndex].useCurve = barrierPoint.useCurve;
					mBarrierPoints[mIndex].curvePoint = new Vector2[barrierPoint.curvePoint.Length];
					for (int i = 0; i < barrierPoint.curvePoint.Length; i++)
					{
						mBarrierPoints[mIndex].curvePoint[i] = new Vector2(barrierPoint.curvePoint[i].x, barrierPoint.curvePoint[i].y);
					}

					mBarrierPoints[mIndex].roadPointNum = barrierPoint.roadPointNum;
					
					Destroy(barrierPoint);
					barrierPoint = mBarrierPoints[mIndex];
				}
				barrierPoint.gameObject.SetActive(true);
				barrierPoint.Create(bigcopyindex, index, compainType, CreateLevelName, roadPrefab);
				if (index == Game.PlayerData.m_pCampaignElite[bigcopyindex].m_i32LevelProgress
					&& bigcopyindex == Game.PlayerData.m_i32CampaignEliteProgress)
				{
					barrierPoint.ChangeNewOpen(true);
					isContinue = false;
					mIndex++;
					break;
				}
				barrierPoint.ChangeNewOpen(false);
            }
			index++;
			mIndex++;
		}
		//循环道具不足判断 防止下次调用时死循环
		if (mIndex >= mBarrierPoints.Length)
		{
			isContinue = false;
		}
		return isContinue;
	}

    /// <summary>
    /// 创建大地图名字
    /// </summary>
    /// <param name="ts"></param>
    public GameObject CreateLevelName(int iInstanceType, int iInstanceID, int iBarrierID, string nm, Transform ts)
    {
        Vector3 pos = new Vector3(ts.position.x, ts.position.y, ts.position.z);
        // Projects the anchor through the map camera and maps screen space linearly to UI space:
        // screen x 0 maps to mBottomLeft's x, the centre to 0 and the right edge to the negated
        // value, and y works the same way with the height. z is fixed at 2.
        Vector2 screenpos = mMapCamera.WorldToScreenPoint(pos);
        GameObject lvlMsg = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/BigMap/", "LevelMsg")) as GameObject;
        lvlMsg.name = "LevelMsg" + iInstanceID + "_" + iBarrierID;
        // Parented under mListRoot, so CheckPos treats a touch on a label as a touch on the map.
        lvlMsg.transform.parent = mListRoot;
        float x = 0.5f - screenpos.x / Screen.width;
        float y = 0.5f - screenpos.y / Screen.height;
        lvlMsg.transform.localPosition = new Vector3(mBottomLeft.localPosition.x * x * 2, mBottomLeft.localPosition.y * y * 2, 2);

        lvlMsg.transform.localScale = Vector3.one;
        lvlMsg.GetComponent<LevelMsg>().Init(nm, iInstanceType, iInstanceID, iBarrierID);
        return lvlMsg;
    }

    /// <summary>
    /// 大地图名字坐标变化时实时更新标签控件坐标
    /// </summary>
    private void UpdateNamePosition(bool isFilter)
    {
        Vector3 vScreenPos;
        Vector2 vLocalPos;

        // With isFilter set, buttons lying more than gap units beyond the frame corners are left
        // where they are; the callers in this class all pass false.
        int gap = 360;
        for (int i = 0; i < mBarrierPoints.Length; i++)
        {
            if ((mBarrierPoints[i] == null) || (mBarrierPoints[i].BarrierBtn == null))
            {
                continue;
            }
            // Applies the same screen-to-UI mapping as CreateLevelName to each level button
            // whenever the camera moves.
            vScreenPos = mMapCamera.WorldToScreenPoint(mBarrierPoints[i].transform.position);
            vScreenPos.x = mBottomLeft.localPosition.x * (0.5f - vScreenPos.x / Screen.width) * 2;
            if (isFilter)
            {
                vLocalPos = mTopLeft.localPosition;
                if ((vScreenPos.x < vLocalPos.x - gap) || (vScreenPos.y > vLocalPos.y + gap))
                {
                    continue;
                }
            }
            vScreenPos.y = mBottomLeft.localPosition.y * (0.5f - vScreenPos.y / Screen.height) * 2;
            if (isFilter)
            {
                vLocalPos = mBottomRight.localPosition;
                if ((vScreenPos.x > vLocalPos.x + gap) || (vScreenPos.y < vLocalPos.y - gap))
                {
                    continue;
                }
            }
            vScreenPos.z = 2;
            mBarrierPoints[i].BarrierBtn.transform.localPosition = vScreenPos;
        }
    }
    #endregion
    #region public static
    /// <summary>
    /// 大地图卸载
    /// </summary>
    public void Remove()
    {
        // Public teardown; the map must have been created first.
        UnInit();
    }
    #endregion

	#region 响应用户操作函数
	/// <summary>
	/// 大地图相机坐标系最大边界范围限定
	/// （相机不能移动至离关卡点太远的区域）
	/// </summary>
	/// <returns><c>true</c>, if map camera pos was checked, <c>false</c> otherwise.</returns>
	/// <param name="pos">Position.</param>
	private bool CheckMapCameraPos (Vector3 pos)
	{
		// Tests instead of clamping, and uses rightTop.x rather than mCameraRight as the right
		// limit.
		if (pos.x < leftBottom.x || pos.x > rightTop.x)
		{
			return false;
		}
		if (pos.z < leftBottom.y || pos.z > rightTop.y)
		{
			return false;
		}
		return true;
	}

    /// <summary>
    /// 相机移动到指定的新的一点
    /// 这里不完全是为了实时的的更新相机坐标，同时需要对大地图的关卡标记做出实时的更新
    /// </summary>
    /// <param name="kPos"></param>
    private void MapCameraPosUpdate(Vector3 kPos)
    {
        // Labels are re-laid out only when the camera actually moves.
        if (kPos != mMapCamera.transform.localPosition)
        {
            mMapCamera.transform.localPosition = kPos;
            UpdateNamePosition(false);
        }
    }

	/// <summary>
	/// 检测相机是否到达临界点
	/// </summary>
	/// <returns>The map camera position.</returns>
	/// <param name="pos">Position.</param>
	private Vector3 MapCameraPos(float coordRight, Vector3 pos)
    {
		// Clamps x to [leftBottom.x, coordRight] and z to [leftBottom.y, rightTop.y] and leaves y
		// alone. For example, with leftBottom (0,0), coordRight 200 and rightTop.y 80, (250, y,
		// -5) becomes (200, y, 0).
		if (pos.x < leftBottom.x)
		{
			pos.x = leftBottom.x;
		}
		else if (pos.x > coordRight)
		{
			pos.x = coordRight;
		}

		if (pos.z < leftBottom.y)
		{
			pos.z = leftBottom.y;
		}
		else if (pos.z > rightTop.y)
		{
			pos.z = rightTop.y;
		}
        return pos;
    }
	#endregion

}
