public enum BonusSubId
{ 
	/// <summary>
	/// btReturn is 0, the default value, and Bonus is 1.
	/// </summary>
	btReturn, 			//返回
	Bonus,              //奖励 
}
