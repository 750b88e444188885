/*
 * Boots the game and keeps it saved. Start increments the session count, sets up the global
 * managers, loads their saved state, subscribes to game and platform events, and starts a
 * coroutine that saves on a countdown. Event listeners either save at once or shorten that
 * countdown. Saving stays off until the save system reports a successful load. A static list of
 * pause requesters decides whether the world is paused. Machine switches run as a coroutine that
 * hides the camera while the world is rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CoreTech;

public class Main : MonoBehaviourSingleton<Main> {
    private const string APP_VERSION_SAVE_KEY = "Main::Version";
	private const string DOUBLE_CLICK_GRAB_SAVE_KEY = "Main::DoubleTapGrab";
	private const string LAST_CHECK_IN_DATE_SAVE_KEY = "Main::LastCheckInDate";
	private const float LOAD_MACHINE_DELAY = 0.2f;
    private const string NOTIFICATIONS_SAVE_KEY = "Main::Notifications";
    private const string PLAY_TIME_SECONDS_SAVE_KEY = "Main::PlayTimeSeconds";
	/// <summary>
	/// save_coroutine takes SAVE_POLL_RATE off the countdown on each poll, so a full interval is 60
	/// polls of 2 s. An accelerated countdown lasts at most 15 polls.
	/// </summary>
	private const float SAVE_INTERVAL = 120f;
    private const float SAVE_INTERVAL_ACCELERATED = 30f;
    private const float SAVE_POLL_RATE = 2f;
    private const string SESSION_SAVE_KEY = "Main::Session";

	public static event Action on_date_changed_event;
	public static event Action on_login_event;
	public static event Action<Machine> on_machine_setup_complete_event;
	public static event Action<Machine> on_machine_setup_start_event;
	public static event Action on_world_pause_event;
	public static event Action on_world_unpause_event;

	public static Camera Camera { get; private set; }

	/// <summary>
	/// The setter calls Main.Instance, so it only works after Awake has set the instance.
	/// </summary>
	public static bool DoubleClickGrab {
		get { return s_double_click_grab; }
		set { 
			s_double_click_grab = value;
			Main.Instance.accelerate_save();
		}
	}
	private static bool s_double_click_grab = false;

	public static bool IsFirstSession
	{
		// Start increments Session before anything else, so a stored value of 0 becomes 1 on the
		// first launch.
		get { return Main.Session == 1; }
	}

    public static bool IsQuitting { get; set; }
    public static bool IsSavingEnabled { get; set; }

    /// <summary>
    /// Reading this first prunes dead or inactive requesters, which can raise the unpause event as
    /// a side effect.
    /// </summary>
    public static bool IsWorldPaused {
		get {
			Main.validate_disable_input_requests ();
			return s_pause_requests.Count > 0;
		}
	}

    public static bool IsWorldSetup { get; private set; }

    /// <summary>
    /// Exceptions from cancelling notifications are swallowed, so the flag is still set and the
    /// save is still brought forward.
    /// </summary>
    public static bool NotificationsOn {
		get { return s_notifications_on; }
		set {
            s_notifications_on = value;

            try {
                if (!value) LocalNotifications.cancel_all();
            }
            catch (Exception) {
            }

            Main.Instance.accelerate_save();
		}
	}
	private static bool s_notifications_on = false;

	/// <summary>
	/// Each read adds the Time.time elapsed since the last read. Example: stored 100, last read at
	/// Time.time 10, read again at 25, gives 115, and the mark moves to 25. The setter resets the
	/// mark, so time passed before loading is not counted.
	/// </summary>
	public static float PlayTimeSeconds {
		get {
			Main.s_play_time_seconds += (Time.time - Main.s_time_playtime_queried);
			Main.s_time_playtime_queried = Time.time;
			return Main.s_play_time_seconds;
		}
		private set {
			Main.s_play_time_seconds = value;
			Main.s_time_playtime_queried = Time.time;
		}
	}
	private static float s_play_time_seconds = 0f;
	private static float s_time_playtime_queried = 0f;

	/// <summary>
	/// This is the app version stored with the last save. A load is rejected if it is newer than
	/// the running app.
	/// </summary>
	public static float SaveSystemDataAppVersion {
		get { return SaveSystem.get_float(APP_VERSION_SAVE_KEY, 0f); }
		private set { SaveSystem.set_float(APP_VERSION_SAVE_KEY, value); }
	}

	public static int Session {
		get { return SaveSystem.get_int(SESSION_SAVE_KEY, 0); }
		private set { SaveSystem.set_int(SESSION_SAVE_KEY, value); }
	}

    /// <summary>
    /// Each requester appears at most once, and the world counts as paused while this list is not
    /// empty.
    /// </summary>
    private static List<MonoBehaviour> s_pause_requests = new List<MonoBehaviour>();

    private float m_time_until_save = SAVE_INTERVAL;

    /// <summary>
    /// These one-time flags keep network plugins and world managers from being set up twice.
    /// </summary>
    private bool m_network_required_plugins_setup = false;
    private bool m_world_managers_setup = false;

    /// <summary>
    /// Min never pushes a save further away. With 10 s left it stays 10, and with 90 s left it
    /// becomes 30.
    /// </summary>
    private void accelerate_save()
    {
        this.m_time_until_save = Mathf.Min(this.m_time_until_save, SAVE_INTERVAL_ACCELERATED);
    }

    /// <summary>
    /// Awake runs before Start, so Instance exists when load_global_managers runs the property
    /// setters.
    /// </summary>
    private void Awake() {
		Main.Instance = this;
	}

	/// <summary>
	/// The stored check-in date is compared with today's. The date is rewritten and
	/// on_date_changed_event raised only when they differ.
	/// </summary>
	private void check_for_new_date() {
		DateTime date_time = GameHelperPC2.convert_to_check_in_date(NetworkTime.ProjectedDate);

		if (date_time != SaveSystem.get_date(LAST_CHECK_IN_DATE_SAVE_KEY, default(DateTime))) {
			SaveSystem.set_date(LAST_CHECK_IN_DATE_SAVE_KEY, date_time);

			if (Main.on_date_changed_event != null) {
				Main.on_date_changed_event();
			}
		}
	}
    
	public void debug_save() {
		this.save();
	}

	/// <summary>
	/// The property setters here each call accelerate_save, so loading also brings the next save
	/// within 30 s. This method runs in Start and again after the save system finishes loading game
	/// state.
	/// </summary>
	private void load_global_managers() {
        Main.DoubleClickGrab = SaveSystem.get_bool(DOUBLE_CLICK_GRAB_SAVE_KEY, false);
        Main.NotificationsOn = SaveSystem.get_bool(NOTIFICATIONS_SAVE_KEY, true);
        Main.PlayTimeSeconds = SaveSystem.get_float(PLAY_TIME_SECONDS_SAVE_KEY, 0f);

        PrizeLineManager.Instance.load();
        PrizeManager.Instance.load();
        PlayerResourceManager.Instance.load();
        Player.Instance.load();
        LoginRewardManager.Instance.load();
        ClawInventory.Instance.load();
        MissionManager.Instance.load();
        SoundManager.Instance.load();
        BoostManager.Instance.load();
        PowerManager.Instance.load();
        ProductManager.Instance.load();
        CapsuleManager.Instance.load();
        AdManager.Instance.load();
    }

    private void on_advertiser_id_obtained_listener(string id) {
    }

    /// <summary>
    /// The app saves and schedules notifications before going to the background, so reminders can
    /// fire while it is away.
    /// </summary>
    private void on_application_pause_listener(bool is_new_session_on_return) {
        this.save();
        this.schedule_notifications();
    }

    /// <summary>
    /// Coroutines are stopped first, so the periodic save or a machine setup cannot run beside the
    /// final save.
    /// </summary>
    private void on_application_quit_listener() {
        this.StopAllCoroutines();
        this.save();
        this.schedule_notifications();
    }

    /// <summary>
    /// The session count grows only when the session manager reports that the return starts a new
    /// session.
    /// </summary>
    private void on_application_resume_listener(bool is_new_session_on_return) {
        if (is_new_session_on_return) {
            Main.Session++;
        }
    }

    private void on_boost_activated_listener(Boost boost, BoostActivationType activation_type, float time_added) {
        this.accelerate_save();
    }

	private void on_connected_listener(bool connected) {
		if (connected) {
			this.setup_network_required_plugins();
		}
	}

	/// <summary>
	/// While Google Play Games is still waiting on its initial load, sales, the date check and the
	/// login event are all skipped.
	/// </summary>
	private void on_date_set_listener(DateTime date) {
		this.setup_network_required_plugins();

		if (!GooglePlayGamesProxy.Instance.IsPendingInitialLoad) {
			IAPHelper.process_sales();

			GameHelper.wait_to_call(this, this.check_for_new_date, 0f, false);

			if (Main.on_login_event != null) {
				Main.on_login_event();
			}
		}
	}

	private void on_gpgp_social_authenticated_listener(bool success) {
		this.save();
	}

	private void on_level_increased_listener(int level) {
		this.accelerate_save();
	}

	/// <summary>
	/// Only a successful load from this app version or an older one restores the managers and
	/// enables saving. Until then save() does nothing.
	/// </summary>
	private void on_load_game_state_finished_listener(bool success) {
		if (success && Main.SaveSystemDataAppVersion <= AppInfo.Instance.Version) {
			this.load_global_managers();
			Main.IsSavingEnabled = true;
		}
	}

	private void on_loot_acquired_listener(LootEventData loot_event_data) {
		this.accelerate_save();
	}

	private void on_mission_complete_listener(Mission mission, bool force_skipped) {
		this.accelerate_save();
	}

	/// <summary>
	/// The "type" entry is the enum name that schedule_notifications stores with type.ToString().
	/// Enum.Parse turns it back into the enum value.
	/// </summary>
	private void on_notification_opened_listener(Hashtable custom_data) {
		GameNotificationManager.Instance.process_notification((NotificationType)Enum.Parse(typeof(NotificationType), (string)custom_data["type"]), custom_data);
	}

	/// <summary>
	/// The game saves when the quit popup appears, before the player can leave.
	/// </summary>
	private void on_popup_show_listener(PopupBase popup) {
		if (popup is PopupQuit) {
			this.save();
		}
	}

	private void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type) {
		this.accelerate_save();
	}

	/// <summary>
	/// Changes from grabs, missions, bins and level-up rewards are ignored here. Spending (delta
	/// -5) only brings the save forward, while a gain (delta +5) saves at once.
	/// </summary>
	private void on_resource_changed_listener(PlayerResourceType type, int amount, int delta, PlayerResourceSource source) {
		if (delta != 0 && source != PlayerResourceSource.Grab && source != PlayerResourceSource.Mission && source != PlayerResourceSource.Bin && source != PlayerResourceSource.LevelUpReward) {
			if (delta < 0) {
				this.accelerate_save();
			} else {
				this.save();
			}
		}
	}

	/// <summary>
	/// Null and duplicate requesters are ignored. The pause event fires only when the count goes
	/// from 0 to 1.
	/// </summary>
	public static void pause_world(MonoBehaviour requester) {
		if (requester != null && !Main.s_pause_requests.Contains(requester)) {
            Main.s_pause_requests.Add(requester);

			if (Main.s_pause_requests.Count == 1) {
				if (Main.on_world_pause_event != null) {
					Main.on_world_pause_event();
				}
			}
		}
	}

	/// <summary>
	/// The countdown resets only when a save actually happens. While saving is disabled it stays at
	/// or below 0, so the coroutine calls save on every poll.
	/// </summary>
	private void save() {
		if (Main.IsSavingEnabled && !Main.IsQuitting) {
            SaveSystem.set_bool(DOUBLE_CLICK_GRAB_SAVE_KEY, Main.DoubleClickGrab);
            
			Main.SaveSystemDataAppVersion = AppInfo.Instance.Version;

            PlayerResourceManager.Instance.save();
			Player.Instance.save();
			LoginRewardManager.Instance.save();
            BoostManager.Instance.save();
            PowerManager.Instance.save();
			ClawInventory.Instance.save();
            ProductManager.Instance.save();
            MissionManager.Instance.save();
            CapsuleManager.Instance.save();
            AdManager.Instance.save();
            PrizeLineManager.Instance.save();
			PrizeManager.Instance.save();
            SoundManager.Instance.save();

			SaveSystem.set_bool(NOTIFICATIONS_SAVE_KEY, Main.NotificationsOn);
			SaveSystem.set_float(PLAY_TIME_SECONDS_SAVE_KEY, Main.PlayTimeSeconds);

			// World objects are saved only while a machine is fully set up, not mid-switch.
			if (Main.IsWorldSetup) {
				WorldObjectFactory.Instance.save();
			}

			SaveSystem.save_game_state("GrabToy");

            this.m_time_until_save = SAVE_INTERVAL;
		}
	}

	private IEnumerator save_coroutine() {
		this.m_time_until_save = SAVE_INTERVAL;

		while (true) {
			yield return new WaitForSeconds(SAVE_POLL_RATE);
			this.m_time_until_save -= SAVE_POLL_RATE;
			if (this.m_time_until_save <= 0f) {
				this.save();
			}
		}
	}

	// The device shows each schedulable notification at its fire time, as the manager spaces them out.
	private void schedule_notifications() {
		// Everything is cancelled first, so rescheduling on every pause leaves no duplicates. When
		// notifications are off, nothing is scheduled again.
		LocalNotifications.cancel_all();
		if (!Main.NotificationsOn) return;
		foreach (NotificationType type in Enum.GetValues(typeof(NotificationType))) {
			GameNotificationBase notification = GameNotificationManager.Instance.get_notification(type, true);
			// Only notifications that are schedulable and due in the future are handed to the
			// device.
			if (notification != null && notification.Schedulable && notification.FireTime > DateTime.Now)
				LocalNotifications.schedule(notification.FireTime, notification.AlertTitleText, notification.AlertBodyText, notification.AlertActionText, notification.TickerText, new Hashtable { { "type", type.ToString() } });
		}
	}

	/// <summary>
	/// The main camera is cached here and later switched off during machine setup.
	/// </summary>
	private void setup_global_managers() {
		Main.Camera = Camera.main;

        Statistics.on_setup();
        GameMetrics.Instance.on_setup();
        AdManager.Instance.on_setup();
		BonusManager.Instance.on_setup();
		BoostManager.Instance.on_setup();
		PrizeLineManager.Instance.on_setup();
		PrizeManager.Instance.on_setup();
		PlayerResourceManager.Instance.on_setup();
		Player.Instance.on_setup();
		LoginRewardManager.Instance.on_setup();
		MissionManager.Instance.on_setup();
        SoundManager.Instance.on_setup();
        ProductManager.Instance.on_setup();
        CapsuleManager.Instance.on_setup();
        LevelRewardManager.Instance.on_setup();
        PowerManager.Instance.on_setup();

        UIPrefabReferences.Instance.on_setup();
        TimerManager.init();
    }

    private void setup_listeners() {
		SaveSystem.on_load_game_state_finished_event += this.on_load_game_state_finished_listener;
		
		SessionManager.OnApplicationPauseEvent += this.on_application_pause_listener;
        SessionManager.OnApplicationQuitEvent += this.on_application_quit_listener;
		SessionManager.OnApplicationResumeEvent += this.on_application_resume_listener;
		LocalNotifications.on_notification_opened_event += this.on_notification_opened_listener;
		NetworkStateManager.OnConnectedEvent += this.on_connected_listener;
		NetworkTime.OnLoginDateSetEvent += this.on_date_set_listener;
		GooglePlayGamesProxy.on_social_authenticated_event += this.on_gpgp_social_authenticated_listener;

		LootBase.on_loot_acquired_event += this.on_loot_acquired_listener;
		Mission.on_mission_complete_event += this.on_mission_complete_listener;
		Player.on_level_increased_event += this.on_level_increased_listener;
		PlayerResource.on_resource_changed_event += this.on_resource_changed_listener;
		PrizeLine.on_prize_line_complete_event += this.on_prize_line_complete_listener;

		Boost.on_boost_activated_event += this.on_boost_activated_listener;
		PopupBase.on_popup_show_event += this.on_popup_show_listener;
    }

	/// <summary>
	/// This returns at once, and the setup runs as a coroutine on this object.
	/// </summary>
	public void setup_machine(Machine machine, bool force = false)
	{
		this.StartCoroutine(this.setup_machine_coroutine(machine, force));
	}

	private IEnumerator setup_machine_coroutine(Machine machine, bool force)
	{
		// Null and locked machines are ignored, and the current machine is ignored unless force is
		// set.
		if (machine != null && machine.Unlocked) {
            if (force || machine != MachineManager.CurrentMachine) {
                Debug.LogError("--- " + machine.ToString() + " Setup Start ---");

                // Clearing IsWorldSetup keeps save() away from world objects while they are
                // rebuilt.
                Main.IsWorldSetup = false;
			    Main.Camera.enabled = false;

			    if (Main.on_machine_setup_start_event != null) {
				    Main.on_machine_setup_start_event(machine);
			    }

			    // The coroutine waits LOAD_MACHINE_DELAY (0.2 s of scaled time) after the start
			    // event before building the world.
			    yield return new WaitForSeconds(Main.LOAD_MACHINE_DELAY);

			    this.setup_world_managers();

			    MachineManager.Instance.set_current_machine(machine.MachineType);

                // Saved world objects are loaded here only for forced setups.
                if (force) {
                    WorldObjectFactory.Instance.load_world_objects(machine.MachineType);
                }

                Main.Camera.enabled = true;
			    Main.IsWorldSetup = true;

                if (Main.on_machine_setup_complete_event != null) {
				    Main.on_machine_setup_complete_event(machine);
                }

                // Missions are reloaded after the complete event, once the new machine is current.
                MissionManager.Instance.load();

                Debug.LogError("--- " + machine.ToString() + " Setup End ---");
		    }
		}
	}

	/// <summary>
	/// Both the connection and date listeners call this. The flag and the connection check make it
	/// run once, and only while online.
	/// </summary>
	private void setup_network_required_plugins() {
		if (!this.m_network_required_plugins_setup && NetworkStateManager.isConnected) {
			this.m_network_required_plugins_setup = true;

			// Values 1 to 3 choose the matching method, and any other value falls back to
			// MethodOne.
			switch (ABVariables.BELDAREX_REWARD_METHOD.Value) {
				case 1:
					CoreTech.BeldarexAdapter.RewardMethod = CoreTech.BeldarexAdapter.Method.MethodOne;
					break;
				case 2:
					CoreTech.BeldarexAdapter.RewardMethod = CoreTech.BeldarexAdapter.Method.MethodTwo;
					break;
				case 3:
					CoreTech.BeldarexAdapter.RewardMethod = CoreTech.BeldarexAdapter.Method.MethodThree;
					break;
				default:
					CoreTech.BeldarexAdapter.RewardMethod = CoreTech.BeldarexAdapter.Method.MethodOne;
					break;
			}

            // The store name is empty on platforms other than iOS and Android. Failures in the
            // profile request are swallowed.
            if (!Application.isEditor) {
			    try {
				    string store_platform = string.Empty;
				    if (Platforms.IsiOS) {
					    store_platform = "iOS";
				    }
				    else if (Platforms.platform == Platform.Android) {

					    if (Platforms.IsAmazon) {
						    store_platform = "Amazon";
					    }
					    else {
						    store_platform = "GooglePlay";
					    }
				    }
				    AdSystem.request_profile(store_platform);
			    }
			    catch (Exception){
			    }
            }

            // An Amazon IAP manager is created only if none exists in the scene.
            if (Platforms.IsAmazon && GameObject.FindObjectOfType<AmazonIAPManager>() == null) {
				new GameObject().AddComponent<AmazonIAPManager>();
			}

			SocialManager.Instance.on_setup();
			GooglePlayGamesProxy.Instance.on_setup();

			try {
				DeviceUtilities.OnAdvertiserIDObtained += this.on_advertiser_id_obtained_listener;
			} catch (Exception) {
			}
		}
	}

	/// <summary>
	/// World managers are set up once and kept across every later machine switch.
	/// </summary>
	private void setup_world_managers() {
		if (!this.m_world_managers_setup) {
			JoystickManager.Instance.on_world_setup();
			Rope.Instance.on_world_setup();
			ClawManager.Instance.on_world_setup();
			WorldObjectFactory.Instance.on_world_setup();

			this.m_world_managers_setup = true;
		}
	}

	/// <summary>
	/// Session counting, manager setup, loading and listener hookup happen in that order before
	/// periodic saving starts.
	/// </summary>
	private void Start() {
		Input.multiTouchEnabled = false;

        if (!Application.isEditor) {
            Application.targetFrameRate = 30;
        }

		Main.Session++;
		
		this.setup_global_managers();
		this.load_global_managers();
		this.setup_listeners();

		this.StartCoroutine(this.save_coroutine());
	}
	
	/// <summary>
	/// The unpause event fires only when the last requester is removed.
	/// </summary>
	public static void unpause_world(MonoBehaviour requester) {
		if (requester != null && Main.s_pause_requests.Contains(requester)) {
            Main.s_pause_requests.Remove(requester);

			if (Main.s_pause_requests.Count == 0) {
				if (Main.on_world_unpause_event != null) {
					Main.on_world_unpause_event();
				}
			}
		}
	}

	/// <summary>
	/// The null test uses Unity's overloaded ==, so destroyed requesters are removed before their
	/// gameObject is read. Inactive requesters are dropped too, and the unpause event fires if none
	/// remain.
	/// </summary>
	public static void validate_disable_input_requests() {
        if (Main.s_pause_requests.Count > 0) {
            Main.s_pause_requests.RemoveAll(x => x == null);
            Main.s_pause_requests.RemoveAll(x => x.gameObject.activeInHierarchy == false);

            if (Main.s_pause_requests.Count == 0) {
                if (Main.on_world_unpause_event != null) {
                    Main.on_world_unpause_event();
                }
            }
		}
	}
}
