public enum ZM_CARAVAN_REPORT_TYPE
{
    ZM_REPORT_ROB_ME_LOST_COIN = 0,                     //被打劫, 损失金币
    ZM_REPORT_REVENGE_ROB_ME_WIN_COIN = 1,              //复仇成功, 赢得金币
    ZM_REPORT_REVENGE_ROB_ME_WITH_NUM_WIN = 2,          //复仇胜利
    ZM_REPORT_REVENGE_ROB_ME_WITH_NUM_LOST = 3,         //复仇失败
    ZM_REPORT_ATTACK_HELPER_STOLE_ME = 4,               //助战者被打劫
    ZM_REPORT_ATTACK_HELPER_REVENGED_BROTHER_WIN = 5,   //助战者复仇成功
    ZM_REPORT_GUARD_MASTER_STOP_ME = 6,                 //被护卫阻止
}
