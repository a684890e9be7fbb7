public enum RunestoneBagUpdateType
{
	NIL = 0,

    OBTAIN,	        		// 符石放入符石仓库
	INLAYED, 				// 符石放入符石背包
	DELETE_THROUGH_CULTIVATE, // 通过培养删除符石
	/// <summary>
	/// This shares names but not values with RunestoneOperateType: ATTR_REPLACE is 4 here and 2
	/// there.
	/// </summary>
	ATTR_REPLACE,			// 通过属性替换变化符石属性
	LOGIN,
	INLAY_REMOVE,			// 符石镶嵌移除
};
