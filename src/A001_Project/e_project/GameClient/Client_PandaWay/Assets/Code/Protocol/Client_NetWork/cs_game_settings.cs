/// <summary>
/// 游戏设置
/// </summary>
public class cs_game_settings
{
    public bool m_blHighSpeed;                  //战斗加速
}
