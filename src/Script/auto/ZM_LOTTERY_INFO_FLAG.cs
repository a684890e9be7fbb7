public enum ZM_LOTTERY_INFO_FLAG
{
    BASE_INFO = 1 << 0,
    LOTTERY_INFO = 1 << 1,
    LOTTERY_RESULT = 1 << 2,
}
