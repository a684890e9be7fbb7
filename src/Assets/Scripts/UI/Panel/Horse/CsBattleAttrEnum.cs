namespace Games.GlobeDefine
{
    // Indexes into a battle-attribute array (m_pBattleAttr), the server's layout (ZM_BATTLE_ATTR):
    // 0/1 damage, 2..7 the attributes shown one per line, 22 the combat power.
    public enum CsBattleAttrEnum
    {
        A_MIN_DMG = 0,
        A_MAX_DMG = 1,
        A_STR = 2,
        A_AGI = 7,
        A_ELE_ATK = 22,
    }
}
