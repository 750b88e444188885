// Stand-in for the studio framework's CoreTech.BeldarexAdapter: the reward method chosen for the offer wall.
namespace CoreTech
{
	public static class BeldarexAdapter
	{
		public enum Method
		{
			MethodOne,
			MethodTwo,
			MethodThree,
		}

		public static Method RewardMethod { get; set; }
	}
}
