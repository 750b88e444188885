using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WidgetBoost : MonoBehaviour
{
	#region Exposed Attributes
	[SerializeField] private BoostType m_default_boost_type;			// The "empty state" of the boost
	[SerializeField] private Transform m_transform_icon;				// The end target of the flyoffs
	#endregion

	#region Exposed
	[SerializeField] private GameObject m_display_active;				// The "parent" GameObject containing anything to hide when the boost is inactive
	[SerializeField] private UILabel m_timer;							// Represents how much time is left on the active boost
	[SerializeField] private TweenScale m_tween_timer;					// Draw's attention to the timer
	[SerializeField] private float m_timer_threshold;					// Amount of time, in seconds, to elapse before the timer draws attention to itself
	#endregion

	#region Properties
	public Boost Boost { get; private set; }

	public BoostType DefaultBoostType
	{
		get { return m_default_boost_type; }
	}

	public Transform TransformIcon
	{
		get { return m_transform_icon; }
	}
	#endregion

	#region Private
	private ParticleSystem[] m_particle_systems;
	#endregion

	#region Standard Methods
	private void Awake()
	{
		m_particle_systems = GetComponentsInChildren<ParticleSystem>(true);

		FlyoffBase.on_dismiss_event += on_flyoff_dismiss_listener;
		LootBase.on_loot_acquired_event += on_loot_acquired_listener;
	}

	private void OnDestroy()
	{
		FlyoffBase.on_dismiss_event -= on_flyoff_dismiss_listener;
		LootBase.on_loot_acquired_event -= on_loot_acquired_listener;
	}
	#endregion

	#region Private Methods
	private IEnumerator boost_timer_coroutine()
	{
		while (Boost != null && Boost.TimeRemaining > 0.0f)
		{
			// update the timer
			m_timer.text = StringDefinitions.build_timer(Boost.TimeRemaining);

			if (Boost.TimeRemaining < m_timer_threshold && m_tween_timer.enabled == false)
			{
				m_tween_timer.ResetToBeginning();
				m_tween_timer.PlayForward();
			}

			yield return new WaitForSeconds(UIManager.TIMER_POLL_RATE);    // update the timer twice per second
		}

		m_timer.text = StringDefinitions.build_timer(0.0f);
		m_tween_timer.ResetToBeginning();
		m_tween_timer.enabled = false;

		NGUITools.SetActive(m_display_active, false);
		yield break;
	}

	private bool does_boost_benefit_resource(RewardResourceBin resource)
	{
		if (resource == null || Boost == null)
		{
			return false;
		}

		return BoostManager.can_be_multiplied(resource.ResourceType) && Boost.BoostType == BoostType.ResourceMultiplier;
	}
	#endregion

	#region Event Handlers
	public void on_click()
	{
		MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenShop>().show(ShopDisplay.Boosts);
	}

	private void on_flyoff_dismiss_listener(FlyoffBase flyoff)
	{
		if (Boost != null)
		{
			FlyoffBinBoost flyoff_bin_boost = flyoff as FlyoffBinBoost;
			if (flyoff_bin_boost != null && flyoff_bin_boost.BoostType == Boost.BoostType)
			{
				NGUITools.SetActive(m_particle_systems, true);
				float duration = UIHelper.play_particles(m_particle_systems);
				GameHelper.wait_to_call(this, on_particles_complete, duration, false);
			}
		}
	}

	private void on_loot_acquired_listener(LootEventData loot_event_data)
	{
		if (m_display_active.activeInHierarchy && Boost != null && Boost.TimeRemaining != 0.0f &&
			loot_event_data.acquisition_type != AcquisitionType.MissionReward &&
			loot_event_data.acquisition_type != AcquisitionType.PrizeWheel)
		{
			// find the RewardResourceBin
			List<RewardResourceBin> bins = loot_event_data.rewards.Select(x => x as RewardResourceBin).Where(x => x != null).ToList();
			RewardResourceBin currency_resource = null;
			RewardResourceBin xp_resource = null;

			foreach (RewardResourceBin resource in bins)
			{
				if (resource.ResourceType == PlayerResourceType.CurrencyLimited ||
					resource.ResourceType == PlayerResourceType.CurrencyPremium ||
					resource.ResourceType == PlayerResourceType.CurrencyPrimary)
				{
					currency_resource = resource;
				}

				if (does_boost_benefit_resource(resource))
				{
					if (resource.ResourceType == PlayerResourceType.XP)
					{
						xp_resource = resource;
					}
					else
					{
						// We calculate the multiplier gain using the pre and post multiplication values.  This is accurate
						// to the granularity of 1, but because of floating point issues in Unity, it is not accurate to
						// the second decimal digit.  For example, gold 777.27 * 1.005 = 788.8805 which is floored to 788 and 
						// 787 respectively, giving us 1 gold, but their multiplier difference is 0.00899999999999... and not
						// 0.009.  This is not a problem because we need only to know if there is a gain (non-zero number),
						// and the reported value to the player will be the discrete gain value (1 in this case).
						int gain = currency_resource.Amount - currency_resource.PreBoostAmount;
						if (currency_resource.ResourceType == PlayerResourceType.CurrencyLimited)
						{
							MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffBoostCurrencyLimited>(gain, 0.0f, TransformIcon, false);
						}
						else if (currency_resource.ResourceType == PlayerResourceType.CurrencyPrimary)
						{
							MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffBoostCurrencyPrimary>(gain, 0.0f, TransformIcon, false);
						}
						else if (currency_resource.ResourceType == PlayerResourceType.CurrencyPremium)
						{
							MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffBoostCurrencyPremium>(gain, 0.0f, TransformIcon, false);
						}
					}
				}
			}

			if (xp_resource != null)
			{
				// Delay this flyoff based on the LootBox view
				float xp_flyoff_delay = 0.0f;
				if (currency_resource == null)
				{
					xp_flyoff_delay += (loot_event_data.loot is LootPrize) ? MonoBehaviourSingleton<FlyoffManager>.Instance.get_flyoff_duration<FlyoffBinPrize>(1) : 0.0f;
				}
				else if (currency_resource.ResourceType == PlayerResourceType.CurrencyLimited)
				{
					xp_flyoff_delay += MonoBehaviourSingleton<FlyoffManager>.Instance.get_flyoff_duration<FlyoffBinCurrencyLimited>(currency_resource.PreBoostAmount);
				}
				else if (currency_resource.ResourceType == PlayerResourceType.CurrencyPrimary)
				{
					xp_flyoff_delay += MonoBehaviourSingleton<FlyoffManager>.Instance.get_flyoff_duration<FlyoffBinCurrencyPrimary>(currency_resource.PreBoostAmount);
				}
				else if (currency_resource.ResourceType == PlayerResourceType.CurrencyPremium)
				{
					xp_flyoff_delay += MonoBehaviourSingleton<FlyoffManager>.Instance.get_flyoff_duration<FlyoffBinCurrencyPremium>(currency_resource.PreBoostAmount);
				}
				MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffBoostXP>(xp_resource.Amount - xp_resource.PreBoostAmount, xp_flyoff_delay, TransformIcon, false);
			}
		}
	}

	private void on_particles_complete()
	{
		NGUITools.SetActive(m_particle_systems, false);
	}
	#endregion

	#region Public Methods
	public void show(Boost boost)
	{
		Boost = boost;
		NGUITools.SetActive(m_display_active, boost.IsActive);

		StopAllCoroutines();
		StartCoroutine(boost_timer_coroutine());
	}
	#endregion
}
