/*
 * Adds one reward drawn from the serialized generator at this loot's Difficulty to the base list.
 * An acquisition therefore gives the bin rewards followed by the generated resource.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A capsule holding a resource amount drawn from its generator.
/// </summary>
public class LootCapsuleResource : LootCapsule
{
	[SerializeField] private RewardGeneratorResourceCapsule m_reward_generator = new RewardGeneratorResourceCapsule();

	public override CapsuleType CapsuleType { get { return CapsuleType.Resource; } }

	public RewardGeneratorResourceCapsule RewardGenerator { get { return m_reward_generator; } set { m_reward_generator = value; } }

	protected override List<RewardBase> build_rewards(AcquisitionType acquisition_type)
	{
		List<RewardBase> rewards = base.build_rewards(acquisition_type);
		if (m_reward_generator != null)
		{
			// A null generator leaves only the bin rewards.
			rewards.Add(m_reward_generator.generate(Difficulty));
		}
		return rewards;
	}
}
