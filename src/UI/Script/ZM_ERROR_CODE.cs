/// <summary>
/// 服务器应答的错误码 (i32ErrorCode of the answers)
/// </summary>
public enum ZM_ERROR_CODE
{
    ZERR_NONE = 0,          //成功
}
