/// <summary>
/// 受保护的整数：内存中只保存与随机密钥异或后的值，防止内存修改器直接搜索数值
/// </summary>
public class cs_Int32
{
    private static System.Random s_KeyRandom = new System.Random();

    private int m_i32Key;
    private int m_i32Value;

    public cs_Int32()
        : this(0)
    {
    }

    public cs_Int32(int i32Value)
    {
        lock (s_KeyRandom)
        {
            m_i32Key = s_KeyRandom.Next(int.MinValue, int.MaxValue);
        }
        Set(i32Value);
    }

    public int Get()
    {
        return m_i32Value ^ m_i32Key;
    }

    public void Set(int i32Value)
    {
        m_i32Value = i32Value ^ m_i32Key;
    }
}
