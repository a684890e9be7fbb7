/// <summary>
/// Has one member, ArenaNo1Reward, at 0, which is also the enum's default value.
/// </summary>
public enum SpecialItemType
{
	ArenaNo1Reward = 0,
}
