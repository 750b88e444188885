/// <summary>
/// Popup prompting the player resource type that the player doesn't have.
/// </summary>
public class PopupPlayerResourceInsufficient : PopupBase
{
}
