using UnityEngine;

/// <summary>
/// 翻牌奖励 (每日冒险胜利后的结算面板上): 点一张牌向服务器申请翻牌 (RequestDailyAdventureTurnOver),
/// 服务器的购买应答到来前其余的牌不可点; Remove 在面板销毁前注销事件
/// </summary>
public class TurnOverReward : MonoBehaviour
{
    public UIButton[] cards;

    private EventRegister mEventRegister = new EventRegister();
    private bool mWaiting;

    void Start()
    {
        for (int i = 0; i < cards.Length; ++i)
        {
            int index = i;
            cards[i].onClick.Add(new EventDelegate(() => OnClickCard(index)));
        }
        mEventRegister.Register((int)GameEvent.PurchaseAnswer, OnTurnOverAnswer);
    }

    private void OnClickCard(int index)
    {
        if (mWaiting)
        {
            return;
        }
        mWaiting = true;
        cards[index].isEnabled = false;
        Game.NetworkRequest.RequestDailyAdventureTurnOver(index);
    }

    private void OnTurnOverAnswer()
    {
        mWaiting = false;
    }

    public void Remove()
    {
        mEventRegister.UnregisterAll();
    }
}
