/// <summary>
/// 战斗模拟用的确定性随机数（最小标准乘同余发生器，16807 * seed mod (2^31 - 1)），
/// cCommon.GetRandom 也由它算出；同一个种子在客户端与服务器得出同一串数
/// </summary>
public class csRandom
{
    public uint m_u32RandomNext = 1;

    public csRandom(int iSeed)
    {
        m_u32RandomNext = (uint)iSeed;
    }

    /// <summary>
    /// 取 [0, iMax) 之间的随机数
    /// </summary>
    public int GetRandom(int iMax)
    {
        return GetRandom(ref m_u32RandomNext, iMax);
    }

    /// <summary>
    /// 由 u32RandomNext 推出下一个数并取 [0, iMax) 之间的随机数
    /// </summary>
    public static int GetRandom(ref uint u32RandomNext, int iMax)
    {
        if (iMax <= 0)
        {
            return 0;
        }

        if (u32RandomNext == 0x7FFFFFFF)
        {   // seed 应该小于 2的31次方 减 1
            u32RandomNext = 1;
        }

        int h = (int)(u32RandomNext / 127773);
        int l = (int)(u32RandomNext % 127773);
        int j = 16807 * l - 2836 * h;

        if (j <= 0)
        {
            j += int.MaxValue;
        }
        u32RandomNext = (uint)j;

        return (int)(u32RandomNext % iMax);
    }
}
