/// <summary>
/// Kinds of reward; Resource is 0 and each next name counts up by one.
/// </summary>
public enum RewardType
{
	Resource,
	Loot,
	AnyPrize,
	LevelRewardResource,
	ResourceBin,
}
