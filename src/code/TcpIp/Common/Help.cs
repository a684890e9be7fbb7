/*
 * Help topic ids numbered implicitly from 0 by position, from HELP_EQUIP_DECOMPOSE at 0 to
 * TAGERT_SYSTEM at 19, so reordering changes every value after the move.
 */
namespace TcpProto
{
    public enum HELP_LittleElfType
    {
        HELP_EQUIP_DECOMPOSE,
        HELP_MOUNT_SPELL_UP,
        HELP_MOUNT_ADVANCE,
        HELP_DETECT_DEITY_SEAL,
        HELP_BIG_LOTTERY,
        HELP_CHALLENGE_DEMONGOD,
        HELP_NORMAL_INSTANCE,
        HELP_ELITE_INSTANCE,
        HELP_ADVENTURE_CARAVAN,
        HELP_CARAVAN,
        HELP_MOUNT_FIGHT,
        HELP_QIN_NA,
        HELP_CONSORTIA_HEADMAN,
        HELP_Guild_goddess,     //女神
        Help_Fashion,
        Help_SoulSacrifice,
        Help_AreanRootUI,
        Help_AreanScoreRedeen,      //竞技场勋章商店
        Help_SoulInfo,              //主角魂魄信息
        TAGERT_SYSTEM,
    }
}
