/// <summary>
/// Depth layers for flyoffs, ordered World, Screens, Popups, with TOP as an alias of Popups, the
/// highest value.
/// </summary>
public enum FlyoffDepth : int
{
    World = 0,
    Screens,
    Popups,
    TOP = Popups
}
