/*
 * Describes one friend-count bonus tier; on_setup fills in its tier, its starting friend count and
 * its cumulative bonus.
 */
using UnityEngine;

[System.Serializable]
public class FacebookFriendBonus
{
    [SerializeField] int m_friends_per_tier;
    [SerializeField] float m_currency_limited_bonus_percent_per_tier;

    public int CurrencyLimitedBonusCumulative { get; private set; }

    public int CurrencyLimitedBonusPerTier { get { return Mathf.FloorToInt(m_currency_limited_bonus_percent_per_tier * PlayerResourceCurrencyLimited.Instance.CollectAmountBase); } }

    public int FriendsPerTier { get { return m_friends_per_tier; } }

    public int FriendsRequired { get; private set; }

    /// <summary>
    /// Example: 5 friends per tier, 10 required and a highest count of 12 give 5 - (12 - 10) = 3
    /// left; the result never drops below 0.
    /// </summary>
    public int FriendsUntilComplete { get { return Mathf.Max(0, m_friends_per_tier - (MonoBehaviourSingleton<SocialManager>.Instance.HighestAppUserFriendCount - FriendsRequired)); } }

    /// <summary>
    /// With those numbers Progress is (5 - 3) / 5 = 0.4; a tier size of 0 gives 0.
    /// </summary>
    public float Progress { get { return m_friends_per_tier > 0 ? (float)(m_friends_per_tier - FriendsUntilComplete) / (float)m_friends_per_tier : 0f; } }

    public FacebookFriendBonusTier Tier { get; private set; }

    public void on_setup(FacebookFriendBonusTier tier, int friends_required, int currency_limited_bonus_cumulative)
    {
        Tier = tier;
        FriendsRequired = friends_required;
        CurrencyLimitedBonusCumulative = currency_limited_bonus_cumulative;
    }
}
