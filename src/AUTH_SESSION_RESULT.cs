public enum AUTH_SESSION_RESULT
{
    /// <summary>
    /// OK is 0, so default(AUTH_SESSION_RESULT) reads as success; errors follow as 1 to 4.
    /// </summary>
    OK = 0,                  //成功
    ERR_MD5,                 //MD5加密错误
    ERR_TIMEOUT,             //时间戳错误
    ERR_VERSION,             //版本错误
    ERR_UNKNOWN,             //未知错误
};
