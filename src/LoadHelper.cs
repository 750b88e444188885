/*
 * Rebuilds saved objectives and rewards from a save key. The type enum stored beside that key
 * selects a factory from a lookup table, and that factory builds the concrete object from the same
 * key. Each table entry pairs one enum value with one constructor, so a new objective or reward
 * type needs an entry here, or loading it returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LoadHelper{

	/// <summary>
	/// Factories keyed by objective type. Each one receives the save key unchanged, so the concrete
	/// constructor reads its own saved fields.
	/// </summary>
	private static readonly Dictionary<ObjectiveType, System.Func<string, ObjectiveBase>> OBJECTIVE_LOADERS = new Dictionary<ObjectiveType, System.Func<string, ObjectiveBase>>
	{
		{ ObjectiveType.Loot, (string s) => new ObjectiveLoot(s) },
		{ ObjectiveType.AnyLoot, (string s) => new ObjectiveAnyLoot(s) },
		{ ObjectiveType.AnyPrize, (string s) => new ObjectiveAnyPrize(s) },
		{ ObjectiveType.AnyLootFromPrizeLine, (string s) => new ObjectiveAnyLootFromPrizeLine(s) },
		{ ObjectiveType.AnyLootWithAnyBoost, (string s) => new ObjectiveAnyLootWithAnyBoost(s) },
		{ ObjectiveType.AnyCapsule, (string s) => new ObjectiveAnyCapsule(s) },
		{ ObjectiveType.AnyCapsuleResource, (string s) => new ObjectiveAnyCapsuleResource(s) },
		{ ObjectiveType.AnyCapsuleBoost, (string s) => new ObjectiveAnyCapsuleBoost(s) },
		{ ObjectiveType.Resource, (string s) => new ObjectiveResource(s) },
		{ ObjectiveType.BoostLimit, (string s) => new ObjectiveBoostLimit(s) },
		{ ObjectiveType.PlayerLevel, (string s) => new ObjectivePlayerLevel(s) },
		{ ObjectiveType.MachineUnlock, (string s) => new ObjectiveMachineUnlock(s) },
		{ ObjectiveType.MachineComplete, (string s) => new ObjectiveMachineComplete(s) },
		{ ObjectiveType.PrizeLineBonusLevel, (string s) => new ObjectivePrizeLineBonusLevel(s) },
		{ ObjectiveType.AnyPrizeLineBonusLevel, (string s) => new ObjectiveAnyPrizeLineBonusLevel(s) },
		{ ObjectiveType.PrizeWheelSpins, (string s) => new ObjectivePrizeWheelSpin(s) },
		{ ObjectiveType.SellAnyPrize, (string s) => new ObjectiveSellAnyPrize(s) },
		{ ObjectiveType.LootTag, (string s) => new ObjectiveLootTag(s) },
		{ ObjectiveType.AnyClaw, (string s) => new ObjectiveAnyClaw(s) },
		{ ObjectiveType.ClawProc, (string s) => new ObjectiveClawProc(s) },
	};

	/// <summary>
	/// Reward counterpart of OBJECTIVE_LOADERS; only these three reward types have factories.
	/// </summary>
	private static readonly Dictionary<RewardType, System.Func< string, RewardBase >> REWARD_LOADERS = new Dictionary<RewardType, System.Func<string, RewardBase>>
	{
		{ RewardType.Resource, (string s) => new RewardResource(s) },
		{ RewardType.Loot, (string s) => new RewardLoot(s) },
		{ RewardType.AnyPrize, (string s) => new RewardAnyPrize(s) },
	};

	public static ObjectiveBase load_objective(string save_key)
	{
		// The type is read under a key derived from save_key, and Loot is passed as get_enum's
		// fallback value, so a save with no readable type is loaded as an ObjectiveLoot.
		ObjectiveType type = SaveSystem.get_enum<ObjectiveType>( ObjectiveBase.get_objective_type_save_key(save_key), ObjectiveType.Loot );
		System.Func<string, ObjectiveBase> loader = null;
		if( OBJECTIVE_LOADERS.TryGetValue(type, out loader)){
			return loader( save_key );
		}

		// Reached for a type with no table entry, so callers get null instead of an exception and
		// must check for it.
		return null;
	}

	public static RewardBase load_reward(string save_key)
	{
		// Same lookup as load_objective, with Resource passed as the fallback type.
		RewardType type = SaveSystem.get_enum<RewardType>( RewardBase.get_reward_type_save_key(save_key), RewardType.Resource );
		System.Func<string, RewardBase> loader = null;
		if( REWARD_LOADERS.TryGetValue(type, out loader)){
			return loader( save_key );
		}

		return null;
	}
}
