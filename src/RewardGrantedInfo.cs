// A rewarded ad or offer wall that paid out: who paid, how much, for which placement.
public struct RewardGrantedInfo
{
	public string m_provider_name;
	public int m_reward_amount;
	public string m_placement;

	public RewardGrantedInfo(string provider_name, int reward_amount, string placement)
	{
		m_provider_name = provider_name;
		m_reward_amount = reward_amount;
		m_placement = placement;
	}
}
