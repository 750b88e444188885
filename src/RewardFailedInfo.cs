// A rewarded ad or offer wall that paid nothing, and why.
public struct RewardFailedInfo
{
	public string m_provider_name;
	public string m_reason;

	public RewardFailedInfo(string provider_name, string reason)
	{
		m_provider_name = provider_name;
		m_reason = reason;
	}
}
