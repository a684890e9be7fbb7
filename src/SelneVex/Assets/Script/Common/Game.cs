/*
 * Static holder for game-wide state (start data, player data, network and battle objects) plus a
 * scene loader that resets the static UI references before loading.
 */
using UnityEngine;

public static class Game
{
    public static string NextLevelName = string.Empty;

    public static cs_start CSStart;
    public static cs_player_data PlayerData;
    public static NetworkRequest NetworkRequest = new NetworkRequest();
    public static BattleControllerData battleControllerData = new BattleControllerData();

    public static BattleData Battle = new BattleData();


    public static void LoadScene(string sceneName)
    {
        UI.Reset();
        Application.LoadLevel(sceneName);
    }
}
