using UnityEngine;

/// <summary>
/// 当前主城场景里的对象, 场景结束时清空
/// </summary>
public static class LevelData
{
    public static GameObject CityMainCamera = null;         // 主城主摄像机
    public static GameObject CityMainUIPanel = null;        // 主城主界面
    public static GameObject CityInstanceMap = null;        // 副本地图
    public static GameObject CityCharacterCameraObj = null; // 角色摄像机
    public static Transform CityModelRoot = null;           // 界面模型的根节点
    public static Transform CityRoleRespawnPoint = null;    // 角色出生点

    public static void Clear()
    {
        CityMainCamera = null;
        CityMainUIPanel = null;
        CityInstanceMap = null;
        CityCharacterCameraObj = null;
        CityModelRoot = null;
        CityRoleRespawnPoint = null;
    }
}
