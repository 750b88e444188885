/// <summary>
/// A single-member enum: None, with underlying value 0.
/// </summary>
public enum SpriteSwapType
{
	None,
}
