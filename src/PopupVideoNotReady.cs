/// <summary>
/// Timed notice that a video is not ready. If the last web redirect came from a mystery-reward
/// capsule, dismissing the notice spawns a random mystery-reward capsule and refunds the current
/// machine's grab attempt cost as a grab refund.
/// </summary>
public class PopupVideoNotReady : PopupTimed
{
	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		if (GameHelperPC2.LastWebRedirectSource == WebRedirectSource.CapsuleMysteryReward)
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(MonoBehaviourSingleton<CapsuleManager>.Instance.get_random_capsule<LootCapsuleMysteryReward>());
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(MachineManager.CurrentMachine.GrabAttemptCost, PlayerResourceSource.GrabRefund);
		}
	}
}
