// request record of ZM_CPID.EQUIP_INFO
public class cs_c_get_equip_info
{
    public uint m_u32CommandId;
    public uint m_u32EquipId;
    public int m_i32StarLevel;
}
