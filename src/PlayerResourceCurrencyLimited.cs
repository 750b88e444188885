using System;
using System.Linq;
using UnityEngine;

public sealed class PlayerResourceCurrencyLimited : PlayerResource
{
	private const double MATURITY_TIME_MODIFIER_MAX = 0.99;
	private const string REGEN_TIMER_KEY = "limited_currency_regen_timer";
	
	[SerializeField] private int m_collection_amount_base; // pre-modifier collect amount
	[SerializeField] private int m_maturity_time_minutes; // pre-modifier time until collectable
	
	private static SingletonObject<PlayerResourceCurrencyLimited> m_singleton_object = new SingletonObject<PlayerResourceCurrencyLimited>();

	public static PlayerResourceCurrencyLimited Instance
	{
		get { return m_singleton_object.Instance; }
		private set { m_singleton_object.Instance = value; }
	}

	public bool CanCollect
	{
		get
		{
			if (IsMaxed) {
				return false;
			}
			
			return TimeRemaining.TotalSeconds <= 0.0;
		}
	}

	public bool CanCollectFirstSession
	{
		get { return ABVariables.USE_TUTORIAL_SCREEN_MACHINE_01_FIRST_SESSION.Value && Statistics.NumCurrencyLimitedCollected == 0; }
	}
	
	public int CollectAmount
	{
		get { return get_collection_amount(CollectAmountBase); }
	}

	public int CollectAmountBase
	{
		get { return m_collection_amount_base; }
	}
	
	public bool IsMaxed
	{
		get { return Amount >= MaxAmount; }
	}

	public System.TimeSpan MaturityTimeSpan
	{
		get
		{
			// note: the game design for regen says that this is a reduction over the base time, not straight out replacement, so we actually subtract from 1 (as the game design says we get a "reduction of X%")
			double dMaturityTimeModifier = 1.0 - MathHelperPC2.clamp(MonoBehaviourSingleton<BonusManager>.Instance.get_prize_line_bonus_float_value(PrizeLineBonusType.RegenTotalTime), 0.0, MATURITY_TIME_MODIFIER_MAX);
			return System.TimeSpan.FromMinutes(m_maturity_time_minutes * dMaturityTimeModifier);
		}
	}

	public int MaxAmount
	{
		get { return ABVariables.CURRENCY_LIMITED_MAX_AVAILABILITY.Value ? Mathf.FloorToInt(ABVariables.CURRENCY_LIMITED_MAX_MULTIPLIER.Value * CollectAmount) : int.MaxValue; } 
	}

	public System.TimeSpan TimeRemaining
	{
		get
		{
			if (!CanCollectFirstSession) {
				System.TimeSpan time_remaining = CoreTech.TimerManager.get_time_remaining(REGEN_TIMER_KEY);
				if (time_remaining.TotalSeconds >= 0.0) {
					return time_remaining;
				}
			}

			return default(System.TimeSpan);
		}
	}

	private void Awake()
	{
		// this is technically a bug, for some devices things might be largely out of order causing derived data to not
		// work, loading screen exists also to cause a transition with these devices to give the game a moment to sort
		// itself out and let some things sync up, ugly fix was done because testing on these devices was pretty tough
		// and i don't have a device personally, if this dependency ever gets removed someone should get rid of this
		// as well, who knows what things this may unintentionally impact, there should be no expected issue.
		if (LoadingSceneLogic.LoadingSceneShown) {
			Instance = this;
		}
	}

	public bool collect()
	{
		if (!CanCollect) {
			return false;
		}
		
		change_amount(CollectAmount, PlayerResourceSource.PlayerActivatedRegen);

		// there is a circumstance where this timer has already somehow expired somewhere other place than above
		// this was and confirms that theory which means we are never starting the timer again...
		// removing this clear may expose a new bug that was being masked by it which is worse, may have to look more into this
		CoreTech.TimerManager.clear_timer(REGEN_TIMER_KEY);
		CoreTech.TimerManager.add_network_timer(REGEN_TIMER_KEY, MaturityTimeSpan);

		if (on_currency_limted_collected_event != null) {
			on_currency_limted_collected_event(CollectAmount);
		}
		
		return true;
	}

	// This is mostly for testing since you cannot set the timer from server side at any point later than initial activation 
	// in time so we cannot speed up the timer for testing
	public void debug_set_time_remaining(int seconds)
	{
		CoreTech.TimerManager.clear_timer(REGEN_TIMER_KEY);
		CoreTech.TimerManager.add_network_timer(REGEN_TIMER_KEY, System.TimeSpan.FromSeconds(seconds));
	}

	public static int get_collection_amount(int base_amount)
	{
		float collection_modifier = 1.0f + MonoBehaviourSingleton<BonusManager>.Instance.get_prize_line_bonus_float_value(PrizeLineBonusType.RegenAmount);
		return Mathf.CeilToInt(base_amount * collection_modifier) + MonoBehaviourSingleton<BonusManager>.Instance.FacebookFriendBonusCurrencyLimited;
	}

	public static event Action<int> on_currency_limted_collected_event;

	public override void on_setup()
	{
		if (ABVariables.USE_TUTORIAL_SCREEN_MACHINE_01_FIRST_SESSION.Value) {
			// don't want to allow collection at all during first session for this AB
			m_starting_amount = 0;
		}

		base.on_setup();
	}
}
