/*
 * Shows an icon and text for a reward. popuplate casts the reward to each known reward type and
 * keeps the non-null results in fields. It looks up a boost for boost capsule loot, activates the
 * matching display, applies alpha and writes either a short amount or a description to the value
 * labels. get_display makes the same choice in a fixed order so set_alpha can fade the active
 * display. show_flyoffs plays only for resource rewards. A null reward leaves all earlier state as
 * it was.
 */
using UnityEngine;

public class WidgetRewardIcon : MonoBehaviour
{	
	/// <summary>
	/// If labels is set it wins over label. If both are null, the serialized m_value labels are
	/// kept.
	/// </summary>
	public sealed class Options
	{
		public RewardBase reward;
		public UILabel[] labels;
		public UILabel label;
		public bool verbose = true;
		public float alpha_display = 1.0f;
		public float alpha_label = 1.0f;
	}

	[SerializeField] private UILabel[] m_value;
	[SerializeField] private GameObject m_display_any_prize;
	[SerializeField] private GameObject m_display_boost;
	[SerializeField] private GameObject m_display_capsule_boost;
	[SerializeField] private GameObject m_display_capsule_claw;
	[SerializeField] private GameObject m_display_capsule_resource;
	[SerializeField] private GameObject m_display_currency_limited;
	[SerializeField] private GameObject m_display_currency_premium;
	[SerializeField] private GameObject m_display_currency_primary;
	[SerializeField] private GameObject m_display_machine;
	[SerializeField] private GameObject m_display_mission_slot;
	[SerializeField] private GameObject m_display_prize_wheel_spin;
	[SerializeField] private GameObject m_display_xp;
	private RewardLevelUnlockMissionSlot m_unlock_mission;
	private RewardLevelUnlockMachine m_unlock_machine;
	private RewardLevelUnlockCapsule m_unlock_capsule;
	private RewardAnyPrize m_any_prize;
	private RewardLoot m_loot;
	private Boost m_boost;
	private RewardResource m_resource;

	/// <summary>
	/// The order is resources, unlock capsules, machine, mission slot, any prize, boost, then claw
	/// capsule loot. A resource of another type falls through to the later checks. When nothing
	/// matches it returns null, and set_alpha then fades only the labels.
	/// </summary>
	private GameObject get_display()
	{
		if (m_resource != null)
		{
			if (m_resource.ResourceType == PlayerResourceType.CurrencyLimited)
			{
				return m_display_currency_limited;
			}
			
			if (m_resource.ResourceType == PlayerResourceType.CurrencyPrimary)
			{
				return m_display_currency_primary;
			}

			if (m_resource.ResourceType == PlayerResourceType.CurrencyPremium)
			{
				return m_display_currency_premium;
			}
			
			if (m_resource.ResourceType == PlayerResourceType.PrizeWheelSpin)
			{
				return m_display_prize_wheel_spin;
			}
			
			if (m_resource.ResourceType == PlayerResourceType.XP)
			{
				return m_display_xp;
			}			
		}

		if (m_unlock_capsule != null)
		{
			if (m_unlock_capsule.CapsuleType == CapsuleType.Boost)
			{
				return m_display_capsule_boost;
			}
			
			if (m_unlock_capsule.CapsuleType == CapsuleType.Claw)
			{
				return m_display_capsule_claw;
			}
			
			if (m_unlock_capsule.CapsuleType == CapsuleType.Resource)
			{
				return m_display_capsule_resource;
			}
		}

        if (m_unlock_machine != null)
        {
            return m_display_machine;
        }

		if (m_unlock_mission != null)
		{
			return m_display_mission_slot;
		}

		if (m_any_prize != null)
		{
			return m_display_any_prize;
		}

		if (m_boost != null)
		{
			return m_display_boost;
		}

		if (m_loot != null && GameHelperPC2.get_loot(m_loot.LootID) is LootCapsuleClaw)
		{
			return m_display_capsule_claw;
		}
		
		return null;
	}

	public void popuplate(Options options)
	{
		if ((options.reward != null))
		{
			m_resource = options.reward as RewardResource;
			m_any_prize = options.reward as RewardAnyPrize;
			m_unlock_capsule = options.reward as RewardLevelUnlockCapsule;
			m_unlock_machine = options.reward as RewardLevelUnlockMachine;
			m_unlock_mission = options.reward as RewardLevelUnlockMissionSlot;
			m_loot = options.reward as RewardLoot;
			// m_boost is not set by a cast of the reward, so it is cleared here. Otherwise a boost
			// from an earlier reward would stay.
			m_boost = null;

			if (m_loot != null)
			{
				LootCapsuleBoost boost_capsule = GameHelperPC2.get_loot(m_loot.LootID) as LootCapsuleBoost;
				if (boost_capsule != null)
				{
					m_boost = MonoBehaviourSingleton<BoostManager>.Instance.get_boost(boost_capsule.AcquisitionBoostType);
				}
			}
			
			NGUITools.SetActive(m_display_currency_limited, (m_resource != null && m_resource.ResourceType == PlayerResourceType.CurrencyLimited));
			NGUITools.SetActive(m_display_currency_primary, (m_resource != null && m_resource.ResourceType == PlayerResourceType.CurrencyPrimary));
			NGUITools.SetActive(m_display_currency_premium, (m_resource != null && m_resource.ResourceType == PlayerResourceType.CurrencyPremium));
			NGUITools.SetActive(m_display_prize_wheel_spin, (m_resource != null && m_resource.ResourceType == PlayerResourceType.PrizeWheelSpin));
			NGUITools.SetActive(m_display_xp, (m_resource != null && m_resource.ResourceType == PlayerResourceType.XP));
			NGUITools.SetActive(m_display_capsule_boost, (m_unlock_capsule != null && m_unlock_capsule.CapsuleType == CapsuleType.Boost));
			NGUITools.SetActive(m_display_capsule_claw, (m_unlock_capsule != null && m_unlock_capsule.CapsuleType == CapsuleType.Claw) || (m_loot != null && GameHelperPC2.get_loot(m_loot.LootID).GetType() == typeof(LootCapsuleClaw)) );
			NGUITools.SetActive(m_display_capsule_resource, (m_unlock_capsule != null && m_unlock_capsule.CapsuleType == CapsuleType.Resource));
			NGUITools.SetActive(m_display_machine, m_unlock_machine != null);
			NGUITools.SetActive(m_display_mission_slot, m_unlock_mission != null);
			NGUITools.SetActive(m_display_any_prize, m_any_prize != null);
			NGUITools.SetActive(m_display_boost, m_boost != null);
			
			// This runs before m_value may be replaced below, so it fades the old labels. The
			// set_alpha call that follows covers the new ones.
			set_alpha(options.alpha_display, options.alpha_label);

			if (m_boost != null)
			{
				UIHelper.attach_widget(m_boost.WidgetID, m_display_boost.transform);
			}

			if(m_unlock_machine != null)
			{
				// Every machine unlock uses the same fixed sprite name.
				m_display_machine.GetComponent<WidgetIcon2D>().change_sprite("MachineArcade");
			}
			
			if(options.labels != null)
			{
				m_value = options.labels;
			}
			else if(options.label != null)
			{
				m_value = new UILabel[] {options.label};
			}

			UIHelper.set_alpha(m_value, options.alpha_label);
			
			// A non-verbose resource of amount 250 shows "x250". Every other case, including
			// verbose resources, shows the boost name or the general reward description.
			if (m_resource != null && !options.verbose)
			{
				UIHelper.set_text(m_value, string.Format("x{0}", m_resource.Amount));
			}
			else
			{
				if (m_boost != null)
				{
					UIHelper.set_text(m_value, m_boost.DisplayName);
				}
				else
				{
					UIHelper.set_text(m_value, StringDefinitions.build_description(options.reward));
				}
			}			
		}	
	}
	
	public void set_alpha(float alpha_display, float alpha_label)
	{
		GameObject display_current = get_display();
		
		if (display_current != null)
		{
			UIWidget[] widgets = display_current.GetComponentsInChildren<UIWidget>();

			foreach (UIWidget widget in widgets)
			{
				widget.alpha = alpha_display;
			}
		}
		
		UIHelper.set_alpha(m_value, alpha_label);
	}

	/// <summary>
	/// Returns the flyoff time so a caller can wait on it, or 0 when the reward is not a resource.
	/// </summary>
	public float show_flyoffs()
	{
		if (m_resource == null)
		{
			return 0.0f;
		}

		return MonoBehaviourSingleton<FlyoffManager>.Instance.show_popup_resource_flyoffs(this, m_resource.ResourceType, m_resource.Amount, 0, this.transform);
	}
}
