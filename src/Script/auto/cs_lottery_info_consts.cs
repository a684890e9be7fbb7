public enum cs_lottery_info_consts
{
    LOTTERY_BET_NUM = cs_packet_lottery_info.LOTTERY_BET_NUM,
}
