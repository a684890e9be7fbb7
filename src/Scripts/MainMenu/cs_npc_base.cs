// NPC 表的一行
public class cs_npc_base
{
	public uint		m_u32ID;				// NPC ID
	public string	m_szName;				// 名字
	public string	m_szPrefabName;			// 预置体名字
	public string	m_szBornPoint;			// 出生点（场景中的物体名）
	public uint		m_u32FunctionID;		// 点击后打开的功能，0 表示对话
}
