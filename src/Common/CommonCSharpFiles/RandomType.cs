public enum RandomType
{
	RandomAll = 0,//随机所有元素
	/// <summary>
	/// This is implicitly 1, and RandomAll at 0 is what a default value holds.
	/// </summary>
	RandomFollow//随机除first以外元素
}
