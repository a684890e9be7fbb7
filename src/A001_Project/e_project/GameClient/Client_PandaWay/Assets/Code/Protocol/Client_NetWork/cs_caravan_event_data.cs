/// <summary>
/// 商队事件: the last event and the escort progress, and whether escort/assist rewards wait
/// </summary>
public class cs_caravan_event_data
{
    public ushort m_u16EventType;
    public cs_caravan_progress m_kCaravanProgress = new cs_caravan_progress();
    public bool m_bEscortReward;
    public bool m_bAssistEscortReward;
}
