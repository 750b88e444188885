/// <summary>
/// Prize rarity from Common at 1 to Legendary at 5, with 0 meaning Invalid.
/// </summary>
public enum PrizeRarity
{
	Invalid = 0,
	Common = 1,
	Uncommon = 2,
	Rare = 3,
	Epic = 4,
	Legendary = 5,
}
