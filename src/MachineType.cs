/// <summary>
/// Identifies a machine; Invalid, -1, is the unset default that capsule validity rejects.
/// </summary>
public enum MachineType
{
	Invalid = -1,
	None = 0,
	Lobby,
	Arcade,
	Boardwalk,
	DeepSea,
	LostRuins,
	FantasyLand,
	StarryNile,
}
