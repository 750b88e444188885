// What the player left the game for.
public enum WebRedirectDestination
{
	Beldarex,
	OfferWall,
	VideoProvider,
}
