/*
 * Spawns one random LootPrize for a prize line bonus. A static IsActive flag is raised only for
 * the duration of that spawn, so UtilityExponent returns the configured exponent during the spawn
 * and 1 at all other times.
 */
using UnityEngine;

public class PrizelineBonusRareSpawn : PrizeLineBonusFloatValue
{
	#region Constants

	public static void activate_bonus_effect()
	{
		// The flag must be set before the spawn so that code reading UtilityExponent inside
		// spawn_random sees the exponent.
		IsActive = true;
		MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn_random<LootPrize>(
			SpawnSource.PrizeLineProc, true);
		IsActive = false;
	}

	#endregion

	#region Serialize protected variables

	[SerializeField]
	private float m_utility_exponent = 0f;

	#endregion

	#region Private variables

	public static bool IsActive
	{
		get; private set;
	}

	private static float s_utility_exponent = 0f;

	#endregion

	#region Public methods

	protected override void Awake()
	{
		base.Awake();
		// The exponent is shared statically. The first instance with a non-zero value sets it, and
		// later instances never change it.
		if (s_utility_exponent == 0.0f && this.m_utility_exponent != 0.0f)
		{
			s_utility_exponent = this.m_utility_exponent;
		}
	}

	#endregion
	
	#region Properties

	public override PrizeLineBonusType BonusType
	{
		get {return PrizeLineBonusType.SpawnRandomRarePrize;}
	}

	public static float UtilityExponent
	{
		get {return IsActive ? s_utility_exponent : 1.0f;}
	}

	#endregion
}
