/// <summary>
/// AI 的一条指令：所在状态、子状态，三个条件（cAiState.AI_CONDITION_TYPE 与参数），动作（cAiState.AI_ACTION_TYPE 与参数）
/// </summary>
public class cs_ai_inst_base
{
    public int m_i32State;
    public int m_i32SubState;
    public uint m_u32Condition1Type;
    public uint[] m_u32Condition1Param;
    public uint m_u32Condition2Type;
    public uint[] m_u32Condition2Param;
    public uint m_u32Condition3Type;
    public uint[] m_u32Condition3Param;
    public uint m_u32ActionType;
    public uint[] m_u32ActionParam;
}
