using System;

/// <summary>
/// 一组推荐材料: 选中的材料位置(前i32SelectNum个有效)和它们提供的经验
/// </summary>
public class cMaterialEquipResult
{
	public int[] pi32SelectIndex;
	public int i32SelectNum;
	public int i32Exp;

	/// <summary>
	/// 两组材料里更合适的一组: 够用(经验不少于需要的)的胜过不够用的;
	/// 都够用时浪费的经验少的胜, 都不够时经验多的胜; 一样时材料少的胜
	/// </summary>
	public static cMaterialEquipResult SelectResult(cMaterialEquipResult result1, cMaterialEquipResult result2, int i32ExpNeed)
	{
		if (result1 == null)
		{
			return result2;
		}
		if (result2 == null)
		{
			return result1;
		}

		bool enough1 = result1.i32Exp >= i32ExpNeed;
		bool enough2 = result2.i32Exp >= i32ExpNeed;
		if (enough1 != enough2)
		{
			return enough1 ? result1 : result2;
		}
		if (result1.i32Exp != result2.i32Exp)
		{
			if (enough1)
			{
				return result1.i32Exp < result2.i32Exp ? result1 : result2;
			}
			return result1.i32Exp > result2.i32Exp ? result1 : result2;
		}
		return result1.i32SelectNum <= result2.i32SelectNum ? result1 : result2;
	}
}
