public enum ZM_SYNC_TYPE
{
    MY_ROLE = 0,
    OTHER_ROLE = 1,
}
