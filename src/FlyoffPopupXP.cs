/// <summary>
/// XP flyoff used by the manager's popup path; adds nothing.
/// </summary>
public class FlyoffPopupXP : FlyoffPlayerResource
{
}
