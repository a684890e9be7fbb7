//服务器应答的错误码 (an answer's m_i32ErrorCode / m_iErrorCode: 0 is success)
public enum Pt_ErrorCode
{
    EGVGERROR_LOAD_SUCCESSFUL = 0,
}
