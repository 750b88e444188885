using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A capsule whose reward is drawn from its generators and granted only when the player watches a video
/// (PopupMysteryReward); each decline is counted.
/// </summary>
public class LootCapsuleMysteryReward : LootCapsule
{
	private const string NUM_DECLINE_VIDEO_SAVE_KEY = "LootCapsuleMysteryReward::NumDeclineVideo";

	private List<RewardBase> m_rewards = new List<RewardBase>();

	public override CapsuleType CapsuleType { get { return CapsuleType.MysteryReward; } }

	public static int NumDeclineVideo
	{
		get { return SaveSystem.get_int(NUM_DECLINE_VIDEO_SAVE_KEY, 0); }
		private set { SaveSystem.set_int(NUM_DECLINE_VIDEO_SAVE_KEY, value); }
	}

	/// <summary>
	/// The rewards of the last acquisition, waiting for the player's choice.
	/// </summary>
	public List<RewardBase> Rewards { get { return m_rewards; } }

	public override bool IsValid
	{
		get { return base.IsValid && GetComponentsInChildren<RewardGeneratorBaseComponent>().Length > 0; }
	}

	public void decline()
	{
		NumDeclineVideo = NumDeclineVideo + 1;
		m_rewards.Clear();
	}

	public override void on_acquisition(AcquisitionType acquisition_type, Vector3? screen_position = null, Vector3? world_position = null, int grabs_elapsed = 0)
	{
		m_rewards.Clear();
		List<RewardGeneratorBase> generators = new List<RewardGeneratorBase>();
		foreach (RewardGeneratorBaseComponent component in GetComponentsInChildren<RewardGeneratorBaseComponent>())
		{
			IMysteryRewardSource source = component as IMysteryRewardSource;
			if (source != null)
			{
				source.apply_mystery_reward_source_type();
			}
			if (component.Generator != null)
			{
				generators.Add(component.Generator);
			}
		}
		RewardGeneratorBase generator = UtilityHelper.get_random_object(generators);
		if (generator != null)
		{
			m_rewards.Add(generator.generate(Difficulty));
		}
		// Nothing is granted yet: the popup grants the reward when the player asks for it.
		raise_acquired(acquisition_type, new List<RewardBase>(), screen_position, world_position, grabs_elapsed);
	}
}
