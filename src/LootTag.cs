/// <summary>
/// Labels that loot can carry; has_tag matches any of several.
/// </summary>
public enum LootTag
{
	None = 0,
	Bear,
	Bird,
	Bunny,
	Cat,
	Dog,
	Fish,
	Food,
	Monkey,
	Mouse,
	Pony,
	Reptile,
}
