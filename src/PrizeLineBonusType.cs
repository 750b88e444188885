/// <summary>
/// Kinds of prize-line bonus; RegenAmount is 0 and each next name counts up by one.
/// </summary>
public enum PrizeLineBonusType
{
	RegenAmount = 0,
	RegenTotalTime,
	AcquisitionResourceLimited,
	AcquisitionResourcePrimary,
	AcquisitionRewardXp,
	BoostDurationResourceMultiplier,
	BoostDurationMagnetClaw,
	BoostDurationFastRope,
	ImprovedClawFind,
	SpawnRandomRarePrize,
}
