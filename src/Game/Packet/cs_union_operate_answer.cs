public class cs_union_operate_answer : cs_packet_event_base
{
    public int u32CID;
    public int i32ErrorCode;
    public uint u32CommandID;
    public int i32RankingStart;
    public int i32Num;
    public bool AutoValidate;
    public string szMessage;
}
