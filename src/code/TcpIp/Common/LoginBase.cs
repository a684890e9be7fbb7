/*
 * Login progress steps, server list modes and zone statuses; only the zone statuses carry explicit
 * values, 0 through 4.
 */
namespace TcpProto
{
    public enum LOGIN_STEP
    {
        NONE,
        AUTH_SESSION,
        ENUM_ROLE,
        IN_GAME,
    };
    public enum LIST_SERVER_MODES
    {
        none,
        normal,
        show_hide,
        register,
    }

    public enum GameZoneStatuses
    {
        Maintenance = 0,
        NewZone = 1,
        Free = 2,
        Full = 3,
        Hide = 4
    }
}
