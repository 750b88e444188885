using UnityEngine;

/// <summary>
/// Popup containing a description of the fact that the player is being offered a player resource for dismissing an ad.
/// </summary>
public class PopupPlayerResourceOffer : PopupConfirmation
{
	private const string SUPPRESS_CANCELLED_SAVE_KEY = "PopupPlayerResourceOffer::SuppressCancelled";
	
	[SerializeField] WidgetIcon2D        m_widget_icon;
	[SerializeField] GameObject[]        m_display_currency_limited;
	[SerializeField] GameObject[]        m_display_currency_premium;
	[SerializeField] GameObject[]        m_display_prize_wheel_spin;
	[SerializeField] GameObject          m_display_cancelled;
	[SerializeField] GameObject          m_display_success;
	[SerializeField] Transform           m_flyoff_origin;
	[SerializeField] UILabel             m_label_earned;
	[SerializeField] UIToggle            m_toggle;
	
	/// <summary>
	/// Pending popup options. Set before this popup appears.
	/// </summary>
	private static Options s_pending_options = new Options();
	
	/// <summary>
	/// Options for showing this popup.
	/// </summary>
	private Options m_options = new Options();
	
	/// <summary>
	/// Options for showing this popup.
	/// </summary>
	public struct Options
	{
		public PlayerResourceType resource_type;
		public int                amount;
		public bool               success;
	}
	
	/// <summary>
	/// Message to display.
	/// </summary>
	/// <returns>The message.</returns>
	string build_message()
	{
		if (m_options.resource_type == PlayerResourceType.PrizeWheelSpin)
		{
			return string.Format("Watch more videos and earn more {0}!", "Gems");
		}
		else if (m_options.resource_type == PlayerResourceType.CurrencyLimited)
		{
			return m_options.success ? "Complete more offers to earn more!"
									 : "Completed offers may take some time to process.";
		}
		else
		{
			return m_options.success ? string.Format("Watch more videos and earn more {0}!", "Gems")
									 : string.Format("You must finish watching the video to earn {0}.", "Gems");
		}
	}
	
	/// <summary>
	/// Title to display.
	/// </summary>
	/// <returns></returns>
	string build_title()
	{
		string resource = m_options.resource_type == PlayerResourceType.CurrencyLimited ? "Coins" : "Gems";
		return string.Format("Want more {0}?", resource);
	}
	
	/// <summary>
	/// Returns whether this resource should be suppressed.
	/// </summary>
	public static bool is_cancelled_suppressed(PlayerResourceType resource_type)
	{
		return SaveSystem.get_bool(SUPPRESS_CANCELLED_SAVE_KEY + resource_type, false);
	}
	
	/// <summary>
	/// Pending options.
	/// </summary>
	public static Options PendingOptions
	{
		set
		{
			s_pending_options = value;
			
			if (!s_pending_options.Equals(new Options()))
			{
				MonoBehaviourSingleton<PopupManager>.Instance.show_pending_popups();
			}
		}
	}
	
	/// <summary>
	/// Called by the yes button.
	/// </summary>
	public override void on_confirm_click()
	{
		base.on_confirm_click();
		
		if (m_options.resource_type == PlayerResourceType.CurrencyLimited)
		{
			MonoBehaviourSingleton<PopupManager>.Instance.web_redirect(this, WebRedirectDestination.Beldarex, WebRedirectSource.FreeCurrencyLimited);
		}
		else
		{
			MonoBehaviourSingleton<PopupManager>.Instance.get<PopupWatchVideos>().show();
		}
	}
	
	/// <summary>
	/// Called just before the popup is dismissed and players cannot navigate back.
	/// </summary>
	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();
		
		// Suppress cancelled offer popup if requested.
		if (m_toggle.value)
		{
			SaveSystem.set_bool(SUPPRESS_CANCELLED_SAVE_KEY + m_options.resource_type, m_toggle.value);
		}
	}
	
	/// <summary>
	/// Called right before showing the popup and playing tweening on it.
	/// </summary>
	protected override void on_show_start()
	{
		base.on_show_start();
		
		NGUITools.SetActive(m_display_currency_limited, m_options.resource_type == PlayerResourceType.CurrencyLimited);
		NGUITools.SetActive(m_display_currency_premium, m_options.resource_type == PlayerResourceType.CurrencyPremium);
		NGUITools.SetActive(m_display_prize_wheel_spin, m_options.resource_type == PlayerResourceType.PrizeWheelSpin);
		NGUITools.SetActive(m_display_cancelled, !m_options.success);
		NGUITools.SetActive(m_display_success, m_options.success);
		
		m_widget_icon.change_sprite(
			UIManager.PLAYER_RESOURCE_SPRITE_NAMES[m_options.resource_type == PlayerResourceType.PrizeWheelSpin ? PlayerResourceType.CurrencyPremium : m_options.resource_type]
		);
		
		if (!m_options.success)
		{
			m_toggle.value = false;
		}
		else
		{
			if (m_options.amount > 0 )
			{
				string message = (m_options.amount > 1) ? "You earned {0}!" :"You earned a {0}!";
				m_label_earned.text = string.Format(message, StringDefinitions.build_string(m_options.resource_type, m_options.amount));
			}
			else
			{
				m_label_earned.text = string.Empty;
			}
			
			disable_input(this);
            int min_digits_to_display = (m_options.resource_type == PlayerResourceType.CurrencyLimited)? 0 : 1;
			float time_remaining = MonoBehaviourSingleton<FlyoffManager>.Instance.show_popup_resource_flyoffs(
				this,
				m_options.resource_type,
				m_options.amount,
				delay: 0f,
				origin: m_flyoff_origin,
				min_digits_to_display: min_digits_to_display
			);
			enable_input(this, time_remaining);
		}
	}
	
	/// <summary>
	/// Show this popup with the specified options.
	/// </summary>
	public void show(Options options)
	{
		m_options = options;
		show(build_title(), build_message());
	}
	
	/// <summary>
	/// Shows this popup if there are any pending options.
	/// </summary>
	/// <returns>true if shown</returns>
	public static bool show_if_pending()
	{
		if (s_pending_options.Equals(new Options()) ||
			MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() ||
			MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active()
		)
		{
			return false;
		}
		
		Options options = new Options();
		options.resource_type = s_pending_options.resource_type;
		options.amount        = s_pending_options.amount;
		options.success       = s_pending_options.success;
		
		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupPlayerResourceOffer>().show(options);
		s_pending_options = new Options();
		return true;
	}
}
