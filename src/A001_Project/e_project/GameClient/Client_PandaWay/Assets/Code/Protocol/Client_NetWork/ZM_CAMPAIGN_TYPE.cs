// demon-god instance type (m_u16DemonGodType): 0 is the goddess one, fought with ZM_CAMPAIGN_FIGHT_COMMAND.GODDESS
public enum ZM_CAMPAIGN_TYPE
{
	ZM_CAMPAIGN_DEMON = 0,
}
