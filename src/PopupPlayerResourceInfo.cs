using System;
using UnityEngine;

/// <summary>
/// Popup describing what a player resource is, what it's used for, and how to acquire such resource.
/// </summary>
public class PopupPlayerResourceInfo : PopupConfirmation
{
	[SerializeField] GameObject m_display_currency_limited;
	[SerializeField] GameObject m_display_currency_premium;
	[SerializeField] GameObject m_display_currency_primary;
	[SerializeField] GameObject m_display_prize_wheel_spin;
	[SerializeField] GameObject m_display_xp;
	[SerializeField] GameObject[] m_display_single_button;
	[SerializeField] GameObject[] m_display_two_buttons;
	[SerializeField] UIButton[] m_buttons_free;

	bool m_not_enough;

	/// <summary>
	/// The resource type.
	/// </summary>
	PlayerResourceType m_resource_type;

	/// <summary>
	/// Invoked when the user has declined the confirmation.
	/// </summary>
	public static event Action<PlayerResourceType, bool> on_popup_player_resource_info_confirmation_declined_event;

	/// <summary>
	/// Builds the message to be displayed based on the type and current data.
	/// </summary>
	/// <returns>The message.</returns>
	string build_message()
	{		
		string message = string.Empty;

		switch (m_resource_type)
		{
			case PlayerResourceType.CurrencyLimited:
				bool is_in_machines = MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenMachines>();
				if (m_not_enough && Main.IsWorldSetup)
				{
					if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
					{
						message = string.Format(
							"You don't have enough Coins.\n\nThis machine costs {0} each grab.\n\nWait or buy some more!",
							StringDefinitions.build_string(PlayerResourceType.CurrencyLimited, MachineManager.CurrentMachine.GrabAttemptCost.ChangeAmount)
						);	
					}else
					{
						message = string.Format(
							"你没有足够的金币。\n\n本关每次抓取消耗{0}金币。\n\n等待奖励或是去商店购买？",
							StringDefinitions.build_string(PlayerResourceType.CurrencyLimited, MachineManager.CurrentMachine.GrabAttemptCost.ChangeAmount)
						);
					}
				}
				else
				{
					message = StringDefinitions.build_description(m_resource_type, is_in_machines);
				}

				break;
			case PlayerResourceType.CurrencyPrimary:
				if (m_not_enough)
				{
					if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN
						)
						{
							message =
								"You don't have enough Tickets.\n\nCollect more capsules or sell some Prizes.";
						}else{
							message = 
								"你没有足够的爪票。\n\n去抓取物品或卖掉一些娃娃。";
						}
				}
				else
				{
					message = StringDefinitions.build_description(m_resource_type, false);
				}

				break;
			case PlayerResourceType.CurrencyPremium:
				if (m_not_enough)
				{
					if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
					{
						message = 
							"You don't have enough Gems.\n\nBuy some more!";
					}else{
						message = 
								"你没有足够的钻石。\n\n去商店购买？";
					}
				}
				else
				{
					message = StringDefinitions.build_description(m_resource_type, false);
				}

				break;
			case PlayerResourceType.XP:
			case PlayerResourceType.PrizeWheelSpin:
				message = StringDefinitions.build_description(m_resource_type, false);
				break;
		}

		return message;
	}

	/// <summary>
	/// Builds the title.
	/// </summary>
	/// <returns>The title.</returns>
	string build_title()
	{
		string title = StringDefinitions.build_plurality(m_resource_type);
		string cn_title = string.Format("{0}不足！",title);
		if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
			{
				cn_title = string.Format("Not Enough {0}!", title);
			}

		return m_not_enough ? cn_title : title;
	}

	/// <summary>
	/// Button callback for confirm.
	/// </summary>
	public override void on_confirm_click()
	{
		base.on_confirm_click();

		// Collect free resource.
		if (Array.Find(m_buttons_free, x => (x == UIButton.current)) != null)
		{
			MonoBehaviourSingleton<PopupManager>.Instance.dismiss_all(() => on_dismiss_all_popups_complete_free());
		}
		// Take user to the resource's shop.
		else
		{
			MonoBehaviourSingleton<PopupManager>.Instance.dismiss_all(() => on_dismiss_all_popups_complete_shop());
		}
	}

	/// <summary>
	/// Button callback for decline.
	/// </summary>
	public override void on_decline_click()
	{
		base.on_decline_click();
		
		if (on_popup_player_resource_info_confirmation_declined_event != null)
		{
			on_popup_player_resource_info_confirmation_declined_event(m_resource_type, m_not_enough);
		}
	}
	
    /// <summary>
	/// Popup manager callback for after all pending popups get cleared.
	/// </summary>
	void on_dismiss_all_popups_complete_free()
	{
		if (m_resource_type == PlayerResourceType.CurrencyPremium)
		{
			MonoBehaviourSingleton<PopupManager>.Instance.get<PopupWatchVideos>().show();
		}		
		else if(m_resource_type == PlayerResourceType.CurrencyLimited)
		{
			MonoBehaviourSingleton<PopupManager>.Instance.web_redirect(this, WebRedirectDestination.Beldarex, WebRedirectSource.FreeCurrencyLimited);
		}
	}
	
	/// <summary>
	/// Popup manager callback for after all pending popups get cleared.
	/// </summary>
	void on_dismiss_all_popups_complete_shop()
	{
		MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenShop>().show(m_resource_type);
	}
	
	/// <summary>
	/// Shows the popup containing a message for just having this player resource type set.
	/// </summary>
	public void show(PlayerResourceType resource_type, bool not_enough = false)
	{
		m_resource_type = resource_type;
		m_not_enough = not_enough;
		
		// Play sound effect.
		if (m_not_enough)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.GrabButtonInsufficient);    
		}
		
		string message = build_message();
		string title = build_title();
		
		bool is_free_resource = (m_resource_type == PlayerResourceType.CurrencyLimited || m_resource_type == PlayerResourceType.CurrencyPremium);
		
		NGUITools.SetActive(m_display_single_button, !is_free_resource);
		NGUITools.SetActive(m_display_two_buttons, is_free_resource);
		NGUITools.SetActive(m_display_currency_limited, m_resource_type == PlayerResourceType.CurrencyLimited);
		NGUITools.SetActive(m_display_currency_primary, m_resource_type == PlayerResourceType.CurrencyPrimary);
		NGUITools.SetActive(m_display_currency_premium, m_resource_type == PlayerResourceType.CurrencyPremium);
		NGUITools.SetActive(m_display_prize_wheel_spin, m_resource_type == PlayerResourceType.PrizeWheelSpin);
		NGUITools.SetActive(m_display_xp, m_resource_type == PlayerResourceType.XP);
		
		show(title, message);
	}
}
