public class cs_game_recharge
{
    public string m_szName;
    public string AndroidItemID;
    public string m_szAppleAppID;
    public string m_szPrefab;
    public string m_szModel;
    public float m_uiNeedRechargeRMB;
    public uint m_uiObtainRMB;
    public uint m_uiRewardRMB;
    public uint m_uiInstantlyObtainRMB;
    public short m_i16Recommend;
    public uint m_uiFirstChargeExtraRMB;
    public byte m_u8ShowState;
}
