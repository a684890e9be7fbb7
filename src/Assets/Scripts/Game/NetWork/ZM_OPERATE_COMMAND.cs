//操作应答(cs_packet_event_operate_answer.m_u32CID)的命令号, 50 出售装备(带金币)
public enum ZM_OPERATE_COMMAND
{
    EQUIP_MATERIAL_COMPOSE = 53,    //材料合成(带消耗的碎片数)
    EQUIP_TRANS = 90,               //装备进化
}
