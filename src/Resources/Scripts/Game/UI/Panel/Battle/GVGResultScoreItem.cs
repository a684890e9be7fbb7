using UnityEngine;

/// <summary>
/// 公会战结算的一行: 玩家名, 杀人数, 被杀数
/// </summary>
public class GVGResultScoreItem : MonoBehaviour
{
    public UILabel labelName;
    public UILabel labelKill;
    public UILabel labelDead;

    public void Init(string playerName, int killNum, int deadNum)
    {
        labelName.text = playerName;
        labelKill.text = killNum.ToString();
        labelDead.text = deadNum.ToString();
    }
}
