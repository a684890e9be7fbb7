// request record of ZM_CPID.ROLE_MOVE (positions and speeds in 16.16 fixed point)
public class cs_c_role_move
{
    public int m_i32SrcPosX;
    public int m_i32SrcPosY;
    public int m_i32SrcPosZ;
    public int m_i32DstPosX;
    public int m_i32DstPosY;
    public int m_i32DstPosZ;
    public int m_i32SpeedX;
    public int m_i32SpeedY;
    public int m_i32SpeedZ;
}
