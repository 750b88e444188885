/// <summary>
/// Ten acquisition kinds; ClawGrab is 0 and each following member counts up by one.
/// </summary>
public enum AcquisitionType
{
	ClawGrab = 0,
	Touch,
	BoostMagnetClaw,
	PowerTornado,
	PowerExplosion,
	PowerLightning,
	PowerRandomAcquisition,
	PrizeWheel,
	MissionReward,
	MysteryReward,
}
