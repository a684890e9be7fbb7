public enum RunestoneOperateType
{

	/// <summary>
	/// There is no none member, so a default value reads as RUNESTONE_INLAY.
	/// </summary>
	RUNESTONE_INLAY = 0,		// 符石镶嵌
	RUNESTONE_CULTIVATE,		// 符石培养
	ATTR_REPLACE,				// 属性替换选择替换
	ATTR_ABANDON,				// 属性替换选择放弃
	INLAY_REMOVE,				// 符石摘除
	ATTR_REPLACE_OFFLINE,		// 符石属性替换离线
};
