public enum BATTLE_ATTR
{
    MAXHP               = 0,
    MAXMP               = 1,
    MAXSP               = 2,
    HP                  = 3,
    MP                  = 4,
    SP                  = 5,
    ATTACK_MIN          = 6,
    ATTACK_MAX          = 7,
    DEFENSE             = 8,
    PER_ATTACK_MIN      = 9,
    PER_ATTACK_MAX      = 10,
    PER_DEFENSE         = 11,
    HIT_LEVEL           = 12,
    DODGE_LEVEL         = 13,
    CRIT_LEVEL          = 14,
    CRIT_DAMAGE         = 15,
    RECOVERSP           = 16,
    CHARGESPCOSTPROB    = 17,
    CATCHSPCOST         = 18,
    CATCHHPRECOVERPROB  = 19,
    ROLLSPCOST          = 20,
    /// <summary>
    /// SPIRIT has the same value as PER_ATTACK_MAX and POWER the same as ROLLSPCOST, so a switch
    /// cannot list both names of a pair.
    /// </summary>
    SPIRIT              = 10,   // the last attribute shown as a plain value (server layout: 0..10 values, 11..20 percentages)
    POWER               = 20,   // the last attribute a fashion adds
    LUCKY               = 21,
    /// <summary>
    /// END is 22, one past LUCKY.
    /// </summary>
    END
}
