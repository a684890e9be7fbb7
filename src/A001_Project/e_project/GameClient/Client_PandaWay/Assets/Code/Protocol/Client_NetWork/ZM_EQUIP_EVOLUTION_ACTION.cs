// what an equip level-up / evolution request asks for (cs_c_equip_levelup.m_i32GetEvolutionDst)
public enum ZM_EQUIP_EVOLUTION_ACTION
{
	EQUIP_EVOLUTION_LEVEL,		// do it
	EQUIP_EVOLUTION_TEARCH,		// only fetch the target's attributes (preview)
}
