/// <summary>
/// 随帧变化的曲线：
/// 1. 采样曲线：给定各采样点的累计值，在 fTime 秒（30帧/秒）内从第一个点走到最后一个点，乘以比例；
/// 2. 匀速：每秒变化 fSpeed。
/// Get 为某帧的累计值，GetOffset 为该帧相对上一帧的变化（即每帧的移动量、转动量）
/// </summary>
public class cCurve
{
    private float[] m_pfCurve;
    private int m_i32CurveNum;
    private float m_fTime;
    private float m_fRatio = 1.0f;
    private int m_i32Frames;
    private int m_i32StartFrames;
    private int m_blSpeed;
    private float m_fSpeed;

    /// <summary>
    /// 按采样点运动
    /// </summary>
    /// <param name="pfCurve">各采样点的累计值</param>
    /// <param name="i32CurveNum">使用的采样点数</param>
    /// <param name="fTime">走完的时间（秒）</param>
    /// <param name="fRatio">值的比例</param>
    /// <param name="i32Frames">持续的帧数</param>
    /// <param name="i32StartFrames">开始的帧</param>
    public void Start(float[] pfCurve, int i32CurveNum, float fTime, float fRatio, int i32Frames, int i32StartFrames)
    {
        m_blSpeed = 0;
        m_fSpeed = 0;
        m_pfCurve = pfCurve;
        m_i32CurveNum = (pfCurve == null) ? 0 : System.Math.Min(i32CurveNum, pfCurve.Length);
        m_fTime = fTime;
        m_fRatio = fRatio;
        m_i32Frames = i32Frames;
        m_i32StartFrames = i32StartFrames;
    }

    /// <summary>
    /// 匀速运动（fSpeed 为每秒的变化，0 即静止）
    /// </summary>
    public void Start(float fSpeed, int i32StartFrames)
    {
        m_blSpeed = 1;
        m_fSpeed = fSpeed;
        m_pfCurve = null;
        m_i32CurveNum = 0;
        m_fTime = 0;
        m_fRatio = 1.0f;
        m_i32Frames = 0;
        m_i32StartFrames = i32StartFrames;
    }

    /// <summary>
    /// 该帧的累计值
    /// </summary>
    public float Get(int i32Frames)
    {
        int i32Elapsed = i32Frames - m_i32StartFrames;
        if (i32Elapsed < 0)
        {
            i32Elapsed = 0;
        }

        if (m_blSpeed != 0)
        {
            return m_fSpeed * i32Elapsed / 30.0f;
        }

        if (m_i32CurveNum <= 0)
        {
            return 0;
        }
        if (m_i32CurveNum == 1)
        {
            return m_pfCurve[0] * m_fRatio;
        }

        float fPos;
        if (m_fTime <= 0)
        {
            fPos = 1.0f;
        }
        else
        {
            fPos = i32Elapsed / 30.0f / m_fTime;
        }
        if (fPos > 1.0f)
        {
            fPos = 1.0f;
        }

        fPos *= (m_i32CurveNum - 1);
        int i32Index = (int)fPos;
        if (i32Index >= m_i32CurveNum - 1)
        {
            return m_pfCurve[m_i32CurveNum - 1] * m_fRatio;
        }
        float fT = fPos - i32Index;
        float fValue = m_pfCurve[i32Index] + (m_pfCurve[i32Index + 1] - m_pfCurve[i32Index]) * fT;
        return fValue * m_fRatio;
    }

    /// <summary>
    /// 该帧相对上一帧的变化
    /// </summary>
    public float GetOffset(int i32Frames)
    {
        return Get(i32Frames) - Get(i32Frames - 1);
    }

    /// <summary>
    /// 是否已走完：1 走完，0 没有（匀速运动不会走完）
    /// </summary>
    public int IsEnd(int i32Frames)
    {
        if (m_blSpeed != 0)
        {
            return 0;
        }
        if (i32Frames - m_i32StartFrames >= m_i32Frames)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// 是否在匀速运动（且速度不为 0）：1 是
    /// </summary>
    public int IsSpeed()
    {
        if (m_blSpeed != 0 && m_fSpeed != 0)
        {
            return 1;
        }
        return 0;
    }
}
