// Where the player left the game for an ad or offer wall.
public enum WebRedirectSource
{
	FreeCurrencyLimited,
	FreeCurrencyPremium,
	CapsuleMysteryReward,
}
