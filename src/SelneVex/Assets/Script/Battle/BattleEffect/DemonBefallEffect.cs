/*
 * Sizes its font sprites on start; Finish ends the demon-befall state, then destroys the effect
 * and starts the demon-god battle.
 */
using UnityEngine;

public class DemonBefallEffect : MonoBehaviour
{
    public UISprite[] EffectFonts;

    void Start() {
        for (int i = 0; i < EffectFonts.Length; i++) {
            EffectFonts[i].MakePixelPerfect();
        }
    }

    public void Finish()
    {
        Game.PlayerData.State.IsDemonBefall = false;
        BattleDataInfo.evilown = Game.PlayerData.GetGodLevelPanel().GetSelfGodLevelBase().Clone() as cs_god_level_base;
        Object.Destroy(gameObject);
        // Dispatched only after the flag is cleared and the snapshot stored, so listeners see
        // both.
        EventWrapper.Dispatch(GameEvent.BattleDemonGodStart);
    }
}
