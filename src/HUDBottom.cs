using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HUDBottom : UIBase
{
	#region Constants
	private const string BADGE_CLAW_SAVE_KEY = "UI::BadgeClaw";
	#endregion

	#region Public
	public static event System.Action on_button_free_currency_limited_clicked_event;
	public static event System.Action on_button_claws_clicked_event;
	public static event System.Action on_button_shop_clicked_event;
	public static event System.Action on_hud_bottom_dismiss_event;
	public static event System.Action on_button_free_currency_premium_clicked_event;
	public static event System.Action on_hud_bottom_show_event;
	#endregion

	#region Variables
	#region Inspector
	[SerializeField] TweenColor m_tween_label_grab = null;											// TweenColor.
	[SerializeField] Transform m_flyoff_origin_grab = null;											// Transform.
	[SerializeField] Transform m_anchor_joystick = null;											// Transform.
	[SerializeField] UIButton m_button_grab = null;													// UIButton.
	[SerializeField] UIButton m_button_prizes = null;												// UIButton.
	[SerializeField] UIButton m_button_wheel = null;												// UIButton.
	[SerializeField] UIButton m_button_claws = null;												// UIButton.
	[SerializeField] UIButton m_button_currency_limited = null;										// UIButton.
	[SerializeField] UIButton m_button_currency_premium = null;										// UIButton.
	[SerializeField] UIButton m_button_shop = null;													// UIButton.
	[SerializeField] UITweener[] m_tweens_alert_claw = null;										// UITweener.
	[SerializeField] UITweener[] m_tweens_shop_alert_currency_limited = null;						// UITweener.
	[SerializeField] UITweener[] m_tweens_free_alert_currency_limited = null;						// UITweener.
	[SerializeField] UITweener[] m_tweens_alert_wheel = null;										// UITweener.
	[SerializeField] GameObject m_display_badge_sale = null;										// GameObject.
	[SerializeField] GameObject m_display_claws_locked = null;										// GameObject.
	[SerializeField] GameObject m_display_shop_currency_low = null;									// GameObject.
	[SerializeField] GameObject m_display_free_currency_low = null;									// GameObject.
	[SerializeField] float m_tween_timer_lifespan = 0;												// How long to display the tween.
	[SerializeField] int m_grabs_to_alert = 0;														// The number of grabs remaining to play the alert tween.
	[SerializeField] int m_grabs_to_clear_flag = 0;													// The number of grabs where we should reset the alert flag tween.
	#endregion

	private List<Boost> m_shop_pending_boost_flyoffs = new List<Boost>();							// Shop boosts waiting for their flyoffs.
	private float m_tween_timer_claw = 0;															// Timer for how long to disable the claw tween while the grabber isn't viewed.
	private ParticleSystem[] m_particle_systems_badge_sale = null;									// ParticleSystem.
	private WidgetBoost[] m_widgets_boost = null;													// WidgetBoost.
	private WidgetSales m_widget_sales = null;														// WidgetSales.
	private bool m_grabs_shop_alert_flag = false;													// Have we play the animation to say the amount of grabs are low?
	private bool m_grabs_free_alert_flag = false;													// Have we play the animation to say the amount of grabs are low?
	private float m_tween_timer_wheel = 0;															// Timer for how long to display the wheel tween.
	private int grab_index;
	#endregion

	#region Properties
	public bool IsButtonGrabAvailable { get { return m_button_grab.IsAvailable; } }											// Determine the grab button availability state.
	public Transform TransformClaws { get { return m_button_claws.transform; } }											// Transform.
	public Transform TransformCurrencyLimited { get { return m_button_currency_limited.transform; } }						// Transform.
	public Transform TransformCurrencyPremium { get { return m_button_currency_premium.transform; } }						// Transform.
	public Transform TransformGrab { get { return m_button_grab.transform; } }												// Transform.
	public Transform TransformPrizes { get { return m_button_prizes.transform; } }											// Transform.
	public Transform TransformShop { get { return m_button_shop.transform; } }												// Transform.
	public Transform TransformWheel { get { return m_button_wheel.transform; } }											// Transform.
	public WidgetSales WidgetSales																							// WidgetSales.
	{
		get
		{
			if( m_widget_sales == null )
			{
				m_widget_sales = UIPrefabReferences.instantiate<WidgetSales>( true );											// Instantiate new object.
				GameHelper.add_child_to_parent( m_widget_sales.transform, transform.parent, true );							// Setup parent.
			}
			
			return m_widget_sales;																								// Return stored.
		}
	}																														//
	#endregion

	#region Unity
	protected override void Awake()
	{
		base.Awake();
		
		m_particle_systems_badge_sale = m_display_badge_sale.GetComponentsInChildren<ParticleSystem>();					// Setup particle references.
		m_widgets_boost = SortingHelper.get_sorted_component_list<WidgetBoost>( gameObject, false );						// Setup widget references.
		m_tween_timer_claw = m_tween_timer_wheel = m_tween_timer_lifespan;													// Setup initial starts.
		grab_index = 0;
	}
	#endregion

	#region UIBase
	protected override void fetch_seconds()
	{
		m_seconds = (int)SaleCurrencyPremiumBase.TimeRemainingSeconds;														// Seconds till now.
	}

	protected sealed override void on_dismiss_complete()
	{
		base.on_dismiss_complete();
		
		if( on_hud_bottom_dismiss_event != null ) on_hud_bottom_dismiss_event();											// Notify observers.
	}

	protected sealed override void on_show_complete()
	{
		if( on_hud_bottom_show_event != null ) on_hud_bottom_show_event();													// Notify observers.
	}

	protected override void on_show_start()
	{
		base.on_show_start();
		
		refresh_alert_claw();																								// Refresh display.
		refresh_alert_wheel();																								// Refresh display.
		refresh_badge_sale();																								// Refresh badge display.
		refresh_button_claw();																								// Refresh button.
		refresh_button_grab();																								// Refresh display.
		refresh_shop_alert_grab();																							// Refresh display.
		refresh_free_alert_grab();																							// Refresh display.

		foreach( Boost boost in BoostManager.Instance.Boosts )																// Iterate all boosts.
		{
			WidgetBoost widget_boost = get_widget_boost( boost );															// Fetch boost widget.
			
			if( widget_boost != null )																						// Found a match.
			{
				widget_boost.show( boost );																					// Override existing filters/sprites.
			}
		}

		if( m_anchor_joystick.transform.childCount == 0 ) attach_joystick();												// Attach joystick to display.

		StartCoroutine( tween_timer_coroutine() );																			// Start wheel spin tween timer.
		StartCoroutine( shop_boost_flyoffs_coroutine() );																	// Start boost flyoffs.
	}

	protected override void on_timer_complete()
	{
		base.on_timer_complete();
		
		refresh_badge_sale();																								// Refresh display.
	}

	protected override void setup_listeners()
	{
		base.setup_listeners();
		
		Boost.on_boost_activated_event += on_boost_activated_listener;														// Scoped.
		ClawLogic.on_claw_state_change_event += on_claw_state_change_listener;												// Scoped.
		ClawManager.on_claw_swap_begin_event += on_claw_swap_begin_listener;												// Scoped.
		ClawManager.on_claw_swap_complete_event += on_claw_swap_complete_listener;											// Scoped.
		JoystickManager.on_joystick_changed_event += on_joystick_changed_listener;											// Scoped.
		Rope.on_rope_above_bin_event += on_rope_above_bin_listener;															// Scoped.
		Rope.on_rope_state_change_event += on_rope_state_change_listener;													// Scoped.
		LootBase.on_loot_acquired_event += on_loot_acquired_listener;														// Scoped.
		PlayerResource.on_resource_changed_event += on_resource_change_listener;											// Scoped.
		InputHandler.on_enter_button_event += on_enter_button_listener;														// Scoped.
		ScreenBase.on_screen_dismiss_event += on_screen_dismiss_listener;													// Scoped.
		Main.on_machine_setup_complete_event += on_machine_setup_complete_listener;											// Scoped.
	}

	protected override void toggle_additional_input( bool available )
	{
		base.toggle_additional_input( available );																			// Pass along.
		
		if( available )
		{
			refresh_button_grab();																							// Refresh button.
		}
	}
	#endregion

	#region Methods
	private void attach_joystick()
	{
		GameHelper.destroy_children( m_anchor_joystick );																	// Cleanup previous.
		JoystickManager.Current.gameObject.transform.parent = m_anchor_joystick;											// Setup joystick.
		JoystickManager.Current.gameObject.transform.localPosition = MathHelper.VECTOR3_ZERO;								// Setup joystick.
		JoystickManager.Current.gameObject.transform.localScale = MathHelper.VECTOR3_ONE;									// Setup joystick.
	}

	public Transform get_flyoff_destination( BoostType boost_type )														// Setup necessary flyoff data.
	{
		WidgetBoost widget = System.Array.Find( m_widgets_boost, x => x.DefaultBoostType == boost_type );					// Find associated widget.
		
		return ( widget != null ) ? widget.TransformIcon : m_widgets_boost[0].TransformIcon;								// Found target widget? Return result : Return default.
	}

	private WidgetBoost get_widget_boost( Boost boost )																	// Setup necessary widget data.
	{
		for( int i = 0; i < m_widgets_boost.Length; i++ )																	// Iterate all boosts.
		{
			if( m_widgets_boost[i].Boost != null && m_widgets_boost[i].Boost.BoostType == boost.BoostType )					// Found a match.
			{
				return m_widgets_boost[i];																					// Return matched widget.
			}
		}

		for( int i = 0; i < m_widgets_boost.Length; i++ )																	// Iterate all boosts.
		{
			if( m_widgets_boost[i].DefaultBoostType == boost.BoostType )													// Found a match.
			{
				return m_widgets_boost[i];																					// Return matched widget.
			}
		}
		
		for( int i = 0; i < m_widgets_boost.Length; i++ )																	// Iterate all boosts.
		{
			if( m_widgets_boost[i].Boost == null )																			// Found an available be.
			{
				return m_widgets_boost[i];																					// Store to available widget.
			}
		}
		
		return null;																										// Failed to find available widget.
	}

	private void refresh_alert_claw()
	{
		if( ClawInventory.Instance.Claws.Find( x => x.Viewed == false ) != null && m_tween_timer_claw > 0 )					// Tween enabled?
		{
			m_tweens_alert_claw.set_enabled( true );																		// Enable tweens.
		}
		else
		{
			m_tweens_alert_claw.set_enabled( false );																		// Disable tweens.
			m_tweens_alert_claw[0].transform.reset_locals();																// Reset scale.
			m_tweens_alert_claw[1].GetComponent<UISprite>().alpha = 0;														// Hide badge.
		}
	}

	private void refresh_alert_wheel()
	{
		if( PlayerResourceManager.Instance.get_amount( PlayerResourceType.PrizeWheelSpin ) > 0 && m_tween_timer_wheel > 0 )// Tween enabled?
		{
			m_tweens_alert_wheel.set_enabled( true );																		// Enable tweens.
		}
		else
		{
			m_tweens_alert_wheel.set_enabled( false );																		// Disable tweens.
			m_tweens_alert_wheel[0].transform.reset_locals();																// Reset scale.
			m_tweens_alert_wheel[1].GetComponent<UISprite>().alpha = 0;														// Hide badge.
		}
	}

	private void refresh_badge_sale()
	{
		if( gameObject.activeSelf )																							// Only when necessary.
		{
			NGUITools.SetActive( m_display_badge_sale, IAPHelper.IsSaleActive );											// Disable display if no sale.
			NGUITools.SetActive( m_particle_systems_badge_sale, IAPHelper.IsSaleActive );									// Disable particles if no sale.
			if( IAPHelper.IsSaleActive ) StartCoroutine( timer_coroutine() );												// Start timer for display.
		}
	}

	public void refresh_button_claw()
	{
		int unlock_level = CapsuleManager.Instance.get_unlock_level( CapsuleType.Claw );									// Cache unlock level.
		
		m_display_claws_locked.GetComponentsInChildren<UILabel>( true )[0].text = unlock_level.ToString( "N0" );
		NGUITools.SetActive( m_display_claws_locked, ClawInventory.Instance.Claws.Count == 1 && Player.Instance.Level < unlock_level );
	}

	private void refresh_button_grab()
	{
		if( !InputDisabled && Main.IsWorldSetup && ClawManager.Current != null )
		{
			m_button_grab.IsAvailable = ClawManager.Current.State == ClawState.Idle && !Rope.Instance.IsAboveBin && ( Rope.Instance.State == RopeState.Idle || Rope.Instance.State == RopeState.Moving );
			m_tween_label_grab.Play( !m_button_grab.IsAvailable );														// Play tween until move to root complete.
		}
	}

	private void refresh_free_alert_grab()
	{
		if( Main.IsWorldSetup && ABVariables.BELDAREX_BUTTON_HIGHLIGHT_ENABLED.Value )
		{
			int grab_count = PlayerResourceManager.Instance.get_amount( PlayerResourceType.CurrencyLimited ) / Mathf.Max( 1, MachineManager.CurrentMachine.GrabAttemptCost.ChangeAmount );

			if( grab_count > ABVariables.BELDAREX_BUTTON_HIGHLIGHT_DEACTIVATE_THRESHOLD.Value )							// Don't need alert.
			{
				NGUITools.SetActive( m_display_free_currency_low, false );													// Disable low currency alert highlight display.
				UIHelper.reset_tweens( m_tweens_free_alert_currency_limited );												// Refresh display.
				m_grabs_free_alert_flag = false;
			}
			else if( grab_count <= ABVariables.BELDAREX_BUTTON_HIGHLIGHT_ACTIVATE_THRESHOLD.Value && m_grabs_free_alert_flag == false )	// We need to alert.
			{
				NGUITools.SetActive( m_display_free_currency_low, true );													// Enable low currency alert highlight display.
				UIHelper.play_tweens( m_tweens_free_alert_currency_limited, true, true );									// Refresh display.
				m_grabs_free_alert_flag = true;
			}
		}
	}

	private void refresh_shop_alert_grab()
	{
		if( Main.IsWorldSetup )
		{
			int grab_count = PlayerResourceManager.Instance.get_amount( PlayerResourceType.CurrencyLimited ) / Mathf.Max( 1, MachineManager.CurrentMachine.GrabAttemptCost.ChangeAmount );
			
			if( grab_count > m_grabs_to_alert )																				// Don't need alert.
			{
				NGUITools.SetActive( m_display_shop_currency_low, false );													// Disable low currency alert highlight display.
				UIHelper.reset_tweens( m_tweens_shop_alert_currency_limited );												// Refresh display.

				if( grab_count >= m_grabs_to_clear_flag )
				{
					m_grabs_shop_alert_flag = false;
				}
			}
			else if( grab_count <= m_grabs_to_alert && m_grabs_shop_alert_flag == false )									// We need to alert.
			{
				m_grabs_shop_alert_flag = true;
				NGUITools.SetActive( m_display_shop_currency_low, true );													// Enable low currency alert highlight display.
				UIHelper.play_tweens( m_tweens_shop_alert_currency_limited, true, true );									// Refresh display.
			}
		}
	}
	#endregion

	#region Listeners
	private void on_boost_activated_listener( Boost boost, BoostActivationType activation_type, float time_added )				// Called when on_boost_activated_event observed.
	{
		if( !IsShowing )																									// Hide in progress?
		{
			if( activation_type == BoostActivationType.Shop )																// Shop Activated?
			{
				m_shop_pending_boost_flyoffs.Add( boost );																	// Queue for when show starts.
			}
		}
		else																												// In progress,
		{
			WidgetBoost widget = get_widget_boost( boost );																	// Fetch widget.
			
			if( widget != null )																							// Found a match.
			{
				widget.show( boost );																						// Override existing filters/sprites.
				
				if( activation_type != BoostActivationType.Shop )															// Must force a flyoff origin.
				{
					Vector3 start_position = ( activation_type == BoostActivationType.ClawBonus ) ? GameHelperPC2.screen_position( ClawManager.Current.GripDetector.transform, MathHelper.VECTOR3_ZERO ) : GameHelperPC2.screen_position( MachineManager.CurrentLogic.FlyoffOrigin, MathHelper.VECTOR3_ZERO );
					BezierPath.Options flyoff_options = new BezierPath.Options{ start = start_position, end = widget.TransformIcon };
					Choreography.Options options = new Choreography.Options{ widget_id = boost.WidgetID, bezier_options = flyoff_options };
					FlyoffBinBoost flyoff_boost = ( activation_type == BoostActivationType.ClawBonus ) ? FlyoffManager.Instance.show_flyoff<FlyoffClawBoost>( options ) : FlyoffManager.Instance.show_flyoff<FlyoffBinBoost>( options );
					flyoff_boost.BoostType = boost.BoostType;
				}
			}
		}
	}

	public void on_claws_locked_click()
	{
		int unlock_level = CapsuleManager.Instance.get_unlock_level( CapsuleType.Claw );									// Cache unlock level.
		if(LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN) {
			PopupManager.Instance.get<PopupGenericMessage>().show( "Claws", $"Unlocks at level {unlock_level.ToString()}!\n\nCollect and upgrade Claws with awesome special powers!" );
		}
		else {
			PopupManager.Instance.get<PopupGenericMessage>().show( "抓 手", $"解锁等级{unlock_level.ToString()}级!\n\n尽快升级吧，更多的抓手，更多的乐趣在等着你哦！加油！" );
		}
	}

	private void on_claw_state_change_listener( ClawState claw_state )													// Called when on_claw_state_change_event observed.
	{
		refresh_button_grab();																								// Refresh button.
	}

	private void on_claw_swap_begin_listener()																			// Called when on_claw_swap_begin_event observed.
	{
		disable_input( this );																								// Disable input.
	}

	private void on_claw_swap_complete_listener()																		// Called when on_claw_swap_complete_event observed.
	{
		enable_input( this );																								// Enable input.
	}

	public void on_claws_click()																						// Called when m_button_claws clicked.
	{
		CytarenSdk.Instance.ShowInterstitial ();//[自动插入插屏广告]抓手
		if( ClawInventory.Instance.Claws.Count == 1 && Statistics.NumClawSold == 0 )
		{
			if( LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN ) {
				PopupManager.Instance.get<PopupGenericMessage>().show( "Claws", "First collect a Claw capsule, then you can upgrade its unique special abilities!" );
			}
			else {
				PopupManager.Instance.get<PopupGenericMessage>().show( "抓 手", "这里有各式各样的抓手，每个抓手都有特殊功能，升级它们会变的更强哦！" );
			}
		}
		else
		{
			ScreenManager.Instance.get<ScreenClaws>().show();																// Show screen.
		}
		
		if( HUDBottom.on_button_claws_clicked_event != null ) HUDBottom.on_button_claws_clicked_event();					// Notify observers.
	}

	public void on_double_click()																						// Called when mouse double clicked.
	{
		if( Main.DoubleClickGrab && m_button_grab.IsAvailable )
		{
			on_grab_click();																								// Invoke request.
		}
	}

	private void on_enter_button_listener()																				// Called when on_enter_button_event observed.
	{
		if( m_button_grab.IsAvailable )
		{
			on_grab_click();																								// Invoke request.
		}
	}

	private void on_flyoff_claw_bezier_complete_listener()																// Called when on_flyoff_claw_bezier_complete observed.
	{
		refresh_alert_claw();																								// Refresh display.
	}

	public void on_free_currency_limited_click()																		// Called when m_button_currency_limited clicked.
	{
		PopupManager.Instance.web_redirect( this, WebRedirectDestination.Beldarex, WebRedirectSource.FreeCurrencyLimited );	// Show web dialog.
		NGUITools.SetActive( m_display_free_currency_low, false );															// Hide alert highlight display.
		UIHelper.reset_tweens( m_tweens_free_alert_currency_limited );														// Refresh display.
		if( HUDBottom.on_button_free_currency_limited_clicked_event != null ) HUDBottom.on_button_free_currency_limited_clicked_event();	// Notify observers.
	}

	public void on_free_currency_premium_click()																		// Called when m_button_free_currency_premium clicked.
	{
		PopupManager.Instance.get<PopupWatchVideos>().show();																// Prepare popup.
		if( on_button_free_currency_premium_clicked_event != null ) on_button_free_currency_premium_clicked_event();		// Notify observers.
	}

	public void on_grab_click()																							// Called when m_button_grab clicked.
	{
		grab_index ++ ;
		if(grab_index >= 30) {
			grab_index = 0;
		}

		PlayerResourceChangeData grab_cost = MachineManager.CurrentMachine.GrabAttemptCost; 								// Cache price.
		if( PlayerResourceManager.Instance.remove_amount( grab_cost, PlayerResourceSource.Grab ) )							// Successfully remove amount of resource.
		{
			SoundManager.Instance.play_sound( SoundType.GrabButtonActivated );												// Play sound.

			Choreography.Options flyoff_options = new Choreography.Options { choreography_origin = m_flyoff_origin_grab, text = StringDefinitions.build_string( grab_cost ) };
			FlyoffManager.Instance.show_flyoff<FlyoffTextUp>( flyoff_options );												// Setup custom options.

			Rope.Instance.lower();																							// Lower rope.
			refresh_button_grab();																							// Refresh state.
		}
	}

	private void on_joystick_changed_listener( Joystick joystick )														// Called when on_joystick_changed_event observed.
	{
		attach_joystick();																									// Attach new joystick.
	}

	private void on_loot_acquired_listener( LootEventData loot_event_data )												// Called when on_loot_acquired observed.
	{
		if( IsShowing )																										// Do not mis-sequence events.
		{
			if( loot_event_data.loot is LootCapsuleClaw ) m_tween_timer_claw = m_tween_timer_lifespan;						// Update timer.
			
			if( loot_event_data.acquisition_type != AcquisitionType.MissionReward && loot_event_data.acquisition_type != AcquisitionType.PrizeWheel && loot_event_data.loot is LootCapsuleClaw )
			{
				BezierPath.Options options = new BezierPath.Options { start = loot_event_data.screen_position, end = m_button_claws.transform };
				options.on_finished_event += on_flyoff_claw_bezier_complete_listener;										// Respond to final flyoff destination complete.
				{
					Choreography.Options temp = new Choreography.Options();
					temp.text = "New Claw!";
					temp.bezier_options = options;
					FlyoffManager.Instance.show_flyoff<FlyoffBinClaw>( temp );													// Show new claw flyoff.
				}
			}
		}
	}

	private void on_machine_setup_complete_listener( Machine machine )													// Called when on_machine_setup_complete_event observed.
	{
		m_grabs_shop_alert_flag = false;																					// Allow alerts to display again.
	}

	public void on_prize_wheel_click()																					// Called when m_button_wheel clicked.
	{
		CytarenSdk.Instance.ShowInterstitial ();//[自动插入插屏广告]轮盘
		ScreenManager.Instance.get<ScreenPrizeWheel>().show();
	}

	public void on_prizes_click()																						// Called when m_button_prizes clicked.
	{
		CytarenSdk.Instance.ShowInterstitial();//[自动插入插屏广告]娃娃机
		ScreenManager.Instance.get<ScreenPrizeLines>().show(MachineManager.CurrentMachineType);									// Show screen.
	}

	private void on_resource_change_listener( PlayerResourceType resource_type, int amount, int delta, PlayerResourceSource source )
	{
		if( resource_type == PlayerResourceType.PrizeWheelSpin )															// Wheel spin resource.
		{
			if( IsShowing )																									// Do not mis-sequence events.
			{
				if( delta > 0 ) m_tween_timer_wheel = m_tween_timer_lifespan;												// Update timer.
				refresh_alert_wheel();																						// Refresh display.
			}
		}
		else if( resource_type == PlayerResourceType.CurrencyLimited )														// Limited currency resource.
		{
			if( IsShowing )																									// Do not mis-sequence events.
			{
				refresh_shop_alert_grab();																					// Refresh display.
				refresh_free_alert_grab();																					// Refresh display.
			}
		}
	}

	private void on_rope_above_bin_listener( bool is_over_bin )															// Called when on_rope_above_bin observed.
	{
		refresh_button_grab();																								// Refresh display.
	}

	private void on_rope_state_change_listener( RopeState rope_state )													// Called when on_rope_state_change_event observed.
	{
		refresh_button_grab();																								// Refresh display.
	}

	private void on_screen_dismiss_listener( ScreenBase screen )														// Called when on_screen_dismiss_event observed.
	{
		refresh_button_grab();																								// Refresh display.
	}

	public void on_shop_click()																							// Called when m_button_shop clicked.
	{
		CytarenSdk.Instance.ShowInterstitial ();//[自动插入插屏广告]商店
		ScreenManager.Instance.get<ScreenShop>().show( ( m_display_shop_currency_low.gameObject.activeSelf == true && StarterPack.Instance.is_active() == false ) ? ShopDisplay.CurrencyLimited : ShopDisplay.Main );	// Show screen.
		NGUITools.SetActive( m_display_shop_currency_low, false );															// Hide alert highlight display.
		UIHelper.reset_tweens( m_tweens_shop_alert_currency_limited );														// Refresh display.
		if( HUDBottom.on_button_shop_clicked_event != null ) HUDBottom.on_button_shop_clicked_event();						// Notify observers.
	}
	#endregion

	#region Coroutines
	private IEnumerator shop_boost_flyoffs_coroutine()																	// Show shop pending boost flyoffs.
	{
		foreach( Boost boost in m_shop_pending_boost_flyoffs )															// Iterate all pending flyoffs.
		{
			WidgetBoost widget = get_widget_boost( boost );																// Fetch widget.
			m_flyoff_origin_grab.set_locals( m_button_shop.transform );												// Update choreography origin.
			
			BezierPath.Options flyoff_options = new BezierPath.Options { end = widget.TransformIcon };					// Setup dynamic parameters.
			Choreography.Options options = new Choreography.Options { widget_id = boost.WidgetID, bezier_options = flyoff_options };
			FlyoffBinBoost flyoff_boost = FlyoffManager.Instance.show_flyoff<FlyoffBinBoost>( options );					// Setup custom options.
			flyoff_boost.BoostType = boost.BoostType;																	// Show new boost flyoff.
			
			yield return new WaitForSeconds( 0.1f );																	// Allow a little time between.
		}
		
		m_shop_pending_boost_flyoffs.Clear();																			// Clean up.
	}

	private IEnumerator tween_timer_coroutine()																			// Timer to disable updates.
	{
		while( true )																										// Infinite loop.
		{
			yield return new WaitForSeconds( 0.5f );																		// Wait...
			
			if( m_tween_timer_claw > 0 )																					// Something to do?
			{
				m_tween_timer_claw = Mathf.Max( 0, m_tween_timer_claw - 0.5f );												// Update tween timer.
				if( m_tween_timer_claw == 0 ) refresh_alert_claw();															// Tween end detail refresh.
			}
			if( m_tween_timer_wheel > 0 )																					// Something to do?
			{
				m_tween_timer_wheel = Mathf.Max( 0, m_tween_timer_wheel - 0.5f );											// Update tween timer.
				if( m_tween_timer_wheel == 0 ) refresh_alert_wheel();														// Tween end detail refresh.
			}
		}
	}
	#endregion
}
