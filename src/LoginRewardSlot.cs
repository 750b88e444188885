// One day of the daily login reward row.
public class LoginRewardSlot
{
	public LoginRewardSlot(RewardBase reward)
	{
		Reward = reward;
	}

	public RewardBase Reward { get; private set; }
	public bool IsComplete { get; set; }
}
