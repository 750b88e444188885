/// <summary>
/// Friend bonus tiers counted from Zero to Three, so each member's value equals its tier number.
/// </summary>
public enum FacebookFriendBonusTier : int
{
    Zero = 0,
    One,
    Two,
    Three,
}
