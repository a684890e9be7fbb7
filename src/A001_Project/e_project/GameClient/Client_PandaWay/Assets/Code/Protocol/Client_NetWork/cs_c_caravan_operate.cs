// request record of ZM_CPID.CARAVAN_OPERATU
public class cs_c_caravan_operate
{
    public CaravanOperateCommand m_eOperateCommand;
    public uint m_uiCaravanID;
    public ushort m_u16Begin;
    public ushort m_u16Num;
}
