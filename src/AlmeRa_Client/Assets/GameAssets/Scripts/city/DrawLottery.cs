/*
 * Moves a highlight across a fixed set of lottery items, fast in the middle and slower at both
 * ends, and stops it on the item whose ID matches the drawn result. StartDraw stores the result
 * and calls Init, which checks settings and builds m_kItemTimes as a list of (item index, keep
 * time) steps. StartTwinkle retargets the TweenPosition on m_kTwinkle one step at a time. Each
 * step waits for the keep time of the step before it. TwinkleFinish is the public entry that
 * advances to the next step, and nothing in this class calls it. After the last step, FinishEvent
 * places the select mark, resets the draw state and sends FunctionName to m_kEventReceiver.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawLottery : MonoBehaviour
{
	public enum TwinkleType
	{
		SEQUENCE = 0,
		RANDOM = 1,
	};

	/// <summary>
	/// 各个抽奖选项
	/// </summary>
	[System.Serializable]
	public class LotteryItem
	{
		public int m_iItemID;//选项的id,根据表格确定
		public GameObject m_kLotteryItem;//选项的预制件UI,比如Item等
	};
	/// <summary>
	/// One step of the highlight: the item slot it lands on and the delay used before moving on
	/// from it.
	/// </summary>
	private class ItemTime
	{
		public int m_iIndex;
		public float m_fKeepTime;

		public ItemTime(int iIndex, float fKeepTime)
		{
			m_iIndex = iIndex;
			m_fKeepTime = fKeepTime;
		}
	};

	public LotteryItem[] m_kLotteryItems;//选项ID和选项预制件的列表
	public TwinkleType m_eTwinkleType = TwinkleType.SEQUENCE;//闪烁类型，默认先序遍历
	/// <summary>
	/// 闪烁轮数,抽奖闪烁的轮数,如果抽奖的选项有6个,轮数设置为3,那么将会闪烁3*6=18次
	/// </summary>
	[Range(2, 1000)]
	public int m_iTwinkleRounds = 8;
	/// <summary>
	/// 指定最短一次持续时间,用于与下面的变量一起确定当前显示停留的时间
	/// </summary>
	[Range(0f, 1f)]
	public float m_fMinKeepTime = 0.01f;
	/// <summary>
	/// 闪烁开始正弦取值
	/// </summary>
	[Range(0f, 1f)]
	public float m_fStartKeepTime = 0.05f;
	/// <summary>
	/// 闪烁结束正弦取值
	/// </summary>
	[Range(0f, 1f)]
	public float m_fEndKeepTime = 0.1f;
	/// <summary>
	/// 最后一次持续时间
	/// </summary>
	public float m_fLastDelay = 1f;
	/// <summary>
	/// 抽奖特效UI预制件
	/// </summary>
	public GameObject m_kTwinkle;
	/// <summary>
	/// 高亮抽奖结果的预制件,类似选中那个Item的方框小图片等
	/// </summary>
	public GameObject m_kSelectMark;
    public GameObject m_kEventReceiver;

	/// <summary>
	/// 函数名称
	/// </summary>
	public string FunctionName = string.Empty;
	/// <summary>
	/// 闪烁总共次数
	/// </summary>
	private int m_iTwinkleTimes = 0;
	/// <summary>
	/// 每一次闪烁的位置下标和停留时间keepTime,最后通过这些信息可以设置每一帧中闪烁到的位置
	/// </summary>
	private List<ItemTime> m_kItemTimes = new List<ItemTime>();
	/// <summary>
	/// 当前闪烁到的位置
	/// </summary>
	private int m_iStep = 0;

	/// <summary>
	/// -1 means no draw is pending; CheckDraw rejects any negative value, and FinishEvent sets it
	/// back to -1.
	/// </summary>
	private int m_iResultID = -1;//当前抽到的ID,需要外部设置
	private bool m_blIsDrawing = false;

	void Start()
	{
		m_kTwinkle.SetActive(false);
		if(null != m_kSelectMark)
			m_kSelectMark.SetActive(false);
	}

    //抽奖前的初始化
    private void Init()
    {
        //抽奖前的参数检查，如果出现问题那么就退出

        if (!CheckDraw())
        {
            Debuger.LogError("Draw Lottery Error!");
            return;
        }

        if (null != m_kSelectMark)
            m_kSelectMark.SetActive(false);
        m_iStep = 0;
        m_kItemTimes.Clear();

        //计算闪烁的总次数
        m_iTwinkleTimes = GetResultIndex() + m_iTwinkleRounds * m_kLotteryItems.Length;

        //根据闪烁类型来初始化闪烁轨迹
        switch (m_eTwinkleType)
        {
            case TwinkleType.SEQUENCE:
                SequenceDrawInit();
                break;
            case TwinkleType.RANDOM:
                RandomDrawInit();
                break;
        }
    }
    //检查参数
    private bool CheckDraw()
    {
        if (m_kLotteryItems == null || m_kLotteryItems.Length == 0)
        {
            Debuger.Log("m_kLotteryItems is null!");
            return false;
        }
        if (m_iTwinkleRounds < 2)
        {
            Debuger.Log("m_iTwinkleRounds is not enough!");
            return false;
        }
        if (m_iResultID < 0)
        {
            Debuger.Log("m_iResultID is error!");
            return false;
        }
        if (null == m_kTwinkle)
        {
            Debuger.Log("m_kTwinkle is null!");
            return false;
        }
        if (m_fMinKeepTime < 0 || m_fMinKeepTime > 1)
        {
            Debuger.Log("m_fMinKeepTime out of range!");
            return false;
        }
        if (m_fEndKeepTime < 0 || m_fEndKeepTime > 1)
        {
            Debuger.Log("m_fEndKeepTime out of range!");
            return false;
        }
        if (m_fStartKeepTime < 0 || m_fStartKeepTime > 1)
        {
            Debuger.Log("m_fStartKeepTime out of range!");
            return false;
        }
        // The two swaps leave m_fMinKeepTime no larger than the start and end times. This keeps
        // each argument to Acos in [-1, 0], so the curve can dip to the minimum and come back.
        if (m_fMinKeepTime > m_fEndKeepTime)
        {
            float fTemp = m_fMinKeepTime;
            m_fMinKeepTime = m_fEndKeepTime;
            m_fEndKeepTime = fTemp;
        }
        if (m_fMinKeepTime > m_fStartKeepTime)
        {
            float fTemp = m_fMinKeepTime;
            m_fMinKeepTime = m_fStartKeepTime;
            m_fStartKeepTime = fTemp;
        }
        // The result ID must match one of the configured items, or there is nothing to stop on.
        if(GetResultIndex() == -1)
        {
            Debuger.Log("iTwinkleTimes error!");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Linear search; the first item whose ID matches wins.
    /// </summary>
    private int GetResultIndex()
    {
        for (int i = 0; i < m_kLotteryItems.Length; i++)
        {
            if (m_iResultID == m_kLotteryItems[i].m_iItemID)
            {
                return i;
            }
        }
        return -1;
    }

    //抽奖的初始化,顺序闪烁类型初始化,通过数学来计算每次在不同方位烁多长时间,每次的闪烁时间不一 
    // -> 突出抽奖结果,下面的算式通过三角函数转化为不同闪烁时间的变化
    private void SequenceDrawInit()
    {
        // Because cos(acos(x)) = x, fStart makes the first keep time equal m_fStartKeepTime, and
        // fEnd (mirrored past PI) makes step m_iTwinkleTimes equal m_fEndKeepTime. Between them
        // the cosine passes -1 at PI, where the keep time is m_fMinKeepTime. With the defaults
        // 0.01 / 0.05 / 0.1, delays go from 0.05 down to 0.01 and up to 0.1.
        float fStart = Mathf.Acos(m_fStartKeepTime - m_fMinKeepTime - 1);
        float fEnd = Mathf.Acos(m_fEndKeepTime - m_fMinKeepTime - 1);
        fEnd =  2 * Mathf.PI - fEnd;
        
        float avgPart = (fEnd - fStart) / ((float)m_iTwinkleTimes);
        float fNum;
        for (int i = 0; i < m_iTwinkleTimes + 1; i++)
        {
            // The loop runs m_iTwinkleTimes + 1 times. When m_fLastDelay is positive, the extra
            // final step stores it as its keep time instead of the curve value; that step's slot
            // is m_iTwinkleTimes % Length, the result index.
            if (i < m_iTwinkleTimes || m_fLastDelay <= 0)
            {
                fNum = ( Mathf.Cos(fStart + avgPart * i) ) + m_fMinKeepTime + 1;//m_fMinKeepTime停留时间在0--+1之间,加1防止成负数
                m_kItemTimes.Add(new ItemTime(i % m_kLotteryItems.Length, fNum));//i % m_kLotteryItems.Length,添加每一次闪烁下标
            }
            else
            {
                m_kItemTimes.Add(new ItemTime(i % m_kLotteryItems.Length, m_fLastDelay));//最后一次,把闪烁下标和最后间隔时间添加到m_kItemTimes列表
            }
        }
    }

    //随机闪烁类型初始化,和上面起到一样的作用
    private void RandomDrawInit()
    {
        float fStart = Mathf.Acos(m_fStartKeepTime - m_fMinKeepTime - 1);
        float fEnd = Mathf.Acos(m_fEndKeepTime - m_fMinKeepTime - 1);
        fEnd = 2 * Mathf.PI - fEnd;

        float avgPart = (fEnd - fStart) / ((float)m_iTwinkleTimes);
        int iLastIndex = -1;
        int iIndex = -1;
        float fNum = 0;
        for (int i = 0; i < m_iTwinkleTimes; i++)
        {
            iIndex = Random.Range(0, m_kLotteryItems.Length);
            // With more than one item, the same slot is redrawn until it differs from the previous
            // one, so the highlight never stays put between two steps.
            while (iLastIndex == iIndex && m_kLotteryItems.Length > 1)
            {
                iIndex = Random.Range(0, m_kLotteryItems.Length);
            }
            fNum = Mathf.Cos(fStart + avgPart * i) + m_fMinKeepTime + 1;
            m_kItemTimes.Add(new ItemTime(iIndex, fNum));
            iLastIndex = iIndex;
        }
        // The random path cannot land on the result by index arithmetic, so the final step is
        // forced onto the result slot.
        m_kItemTimes.Add(new ItemTime(GetResultIndex(), Mathf.Cos(fStart + m_iTwinkleTimes * avgPart)));
    }

    //闪烁结束,下一次闪烁开始
    public void TwinkleFinish()
    {
        StartTwinkle();
    }

    //进行闪烁
    private void StartTwinkle()
    {
        // Step 0 was placed directly by StartDraw, so the first call tweens to step 1 and waits
        // for step 0's keep time.
        m_iStep++;
        if (m_iStep < m_kItemTimes.Count)
        {
            UI.PlaySound("EquipLottery");//音效

            //位移动画
            TweenPosition tp = m_kTwinkle.GetComponent<TweenPosition>();
            tp.to = m_kLotteryItems[m_kItemTimes[m_iStep].m_iIndex].m_kLotteryItem.transform.localPosition;//闪烁选项位置
            tp.delay = m_kItemTimes[m_iStep - 1].m_fKeepTime;//间隔时间
            tp.PlayForward();
        }
        else
        {
            UI.PlaySound("RandomScrollStop");
            
			// A positive m_fLastDelay holds the highlight on the result before FinishEvent;
			// CancelInvoke in UnInit can drop this pending call.
			if(m_fLastDelay > 0)
				Invoke("FinishEvent", m_fLastDelay);
			else
				FinishEvent();
        }
    }

    //开始抽奖
    //iResult是当前抽到的物品ID,需要外部传入
    public void StartDraw(int iResult)
    {
		m_iResultID = iResult;
        Init();
        // Init leaves the list empty whenever CheckDraw fails, which is what this check relies on
        // to abort the draw.
        if (m_kItemTimes.Count == 0)
            return;
        m_blIsDrawing = true;
        // The highlight jumps straight to the first step's item before any tweening starts.
        m_kTwinkle.transform.localPosition = m_kLotteryItems[m_kItemTimes[m_iStep].m_iIndex].m_kLotteryItem.transform.localPosition;
        m_kTwinkle.SetActive(true);

        UI.PlaySound("EquipLottery");//音效
        TweenPosition tp = m_kTwinkle.GetComponent<TweenPosition>();
        tp.from = m_kLotteryItems[m_kItemTimes[m_iStep].m_iIndex].m_kLotteryItem.transform.localPosition;
        StartTwinkle();
    }

    //清理选项
    private void ClearLotteryItems()
    {
        // After this m_kLotteryItems is null, so any later StartDraw fails in CheckDraw.
        foreach (LotteryItem item in m_kLotteryItems)
        {
            item.m_kLotteryItem = null;
        }
        m_kLotteryItems = null;
    }

    //抽奖结束
    private void FinishEvent()
    {
	    // The highlight is hidden only when a select mark exists to replace it.
	    if(null != m_kSelectMark)
		{
			m_kTwinkle.SetActive(false);
			// This runs before m_iResultID is reset, because GetResultIndex reads it.
			m_kSelectMark.transform.localPosition = m_kLotteryItems[GetResultIndex()].m_kLotteryItem.transform.localPosition;
			m_kSelectMark.SetActive(true);
		}
        m_iResultID = -1;
        m_blIsDrawing = false;
        m_kItemTimes.Clear();

		//有名称且接受消息对象不为空,则向接受对象发送函数名称,可以理解为设置完成标志
        if (null != m_kEventReceiver && FunctionName != string.Empty)
            m_kEventReceiver.SendMessage(FunctionName);
    }

    //判断是否正在抽奖
    public bool IsDrawing()
    {
        return m_blIsDrawing;
    }

    //清理
    public void UnInit()
    {
        ClearLotteryItems();
        // This also cancels a pending delayed FinishEvent, so no finish message arrives after
        // cleanup.
        CancelInvoke();
    }
}
