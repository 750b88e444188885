/*
 * Converts gameplay, UI, shop, social and ad events into named analytics events with string
 * key/value payloads. on_setup subscribes each private listener to a game-wide static event, and
 * each listener builds a MetricEventData and passes it to track_event. track_event holds events in
 * a static queue until the advertiser ID callback initializes Metrics, and then drains that queue.
 * Some listeners keep shared state between calls: screen show times feed the exit-screen
 * durations, a grab snapshot and a failure counter feed the drop events, and Update accumulates
 * idle time for the next grab event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class GameMetrics : MonoBehaviourSingleton<GameMetrics>
{
	private const string SUBTYPE_1_RESOURCES = "Resources";
	private const string SUBTYPE_1_PROGRESSION = "Progression";
	private const string SUBTYPE_1_UI = "UI";
	private const string SUBTYPE_1_INVENTORY = "Inventory";
	private const string SUBTYPE_1_GRABBING = "Grabbing";
	private const string SUBTYPE_1_ITEMS = "Items";
	private const string SUBTYPE_1_FACEBOOK = "Facebook";
	private const string SUBTYPE_1_FEEDBACK = "Feedback";
	private const string SUBTYPE_1_FUNNELS = "Funnels";
	private const string SUBTYPE_1_SHOP = "Shop";
	private const string SUBTYPE_1_FREE_OFFERS = "FreeOffers";
	private const string SUBTYPE_2_NAVIGATION = "Navigation";
	private const string SUBTYPE_2_HUD = "HUD";
	private const string SUBTYPE_2_SALE_IMPRESSIONS = "SaleImpressions";
	private const string SUBTYPE_2_FTUE = "FTUE";
	private const string SUBTYPE_2_MISSIONS = "Missions";
	private const string SUBTYPE_2_TOASTS = "Toasts";
	private const string SUBTYPE_2_MYSTERY_BOX = "MysteryBox";
	private const string SUBTYPE_2_COINS = "Coins";
	private const string NAME_DATA_KEY = "Name";
	private const string TYPE_DATA_KEY = "Type";
	private const string ATTRIBUTE_DATA_KEY = "Attribute";
	private const string MACHINE_DATA_KEY = "Machine";
	private const string ID_DATA_KEY = "ID";
	private const string TIME_DATA_KEY = "Time";
	private const string LEVEL_DATA_KEY = "Level";
	private const string SPINS_DATA_KEY = "Spins";
	private const string GRABS_DATA_KEY = "Grabs";
	private const string PRIZE_LINE_DATA_KEY = "PrizeLine";
	private const string BOOSTS_DATA_KEY = "Boost";
	private const string SOURCE_DATA_KEY = "Source";
	private const string PACKAGE_DATA_KEY = "Package";
	private const string SALE_DATA_KEY = "Sale";
	private const string REWARD_DATA_KEY = "Reward";
	private const string AMOUNT_DATA_KEY = "Amount";
	private const string COINS_DATA_KEY = "Coins";
	private const string GEMS_DATA_KEY = "Gems";
	private const string TICKETS_DATA_KEY = "Tickets";
	/// <summary>
	/// Lookup tables from game enums and types to analytics names, filled by the static
	/// constructor. Listeners use TryGetValue on them, so a value missing from its table drops the
	/// event (or the whole payload) instead of sending a raw enum name.
	/// </summary>
	private static readonly Dictionary<PlayerResourceType, string> RESOURCE_NAME;
	private static readonly Dictionary<SpawnSource, string> SPAWN_SOURCE;
	private static readonly Dictionary<AcquisitionType, string> ACQUISITION_TYPE;
	private static readonly Dictionary<BoostType, string> BOOST_NAME;
	private static readonly Dictionary<ClawBonusType, string> CLAW_BONUS_NAME;
	private static readonly Dictionary<PlayerResourceSource, string> PLAYER_RESOURCE_CHANGE_SOURCE;
	private static readonly Dictionary<System.Type, string> TUTORIAL_METRICS;
	private const string CURRENCY_PREMIUM_DATA_KEY = "Gems";
	private const string CURRENCY_PRIMARY_DATA_KEY = "Tickets";
	private const string CURRENCY_LIMITED_DATA_KEY = "Coins";
	/// <summary>
	/// Snapshot of the objects in the claw's grip, taken when the claw starts returning and read
	/// when it opens over the bin.
	/// </summary>
	private List<WorldObject> m_grabbed_objects = new List<WorldObject>();
	/// <summary>
	/// Incremented each time the claw opens while the rope waits at the bin, and reset to zero by
	/// claw-grab and magnet-claw loot acquisitions; it is reported as "Failures" on DropItem
	/// events.
	/// </summary>
	private int m_consecutive_fails;
	/// <summary>
	/// Unpaused seconds since the last grab, added up in Update and reset by
	/// on_grab_attempts_changed_listener.
	/// </summary>
	private float m_idle_grab_counter;
	/// <summary>
	/// Time.time at which each screen was last shown, keyed by the screen type's full name string;
	/// on_screen_dismiss_listener subtracts it to get the time spent on the screen.
	/// </summary>
	private Dictionary<string, float> m_screen_show_time = new Dictionary<string, float>();
	/// <summary>
	/// Prize wheel spins since the prize wheel screen was last dismissed.
	/// </summary>
	private int m_prize_wheel_spins;
	/// <summary>
	/// Events tracked before Metrics is initialized wait here in arrival order; static so events
	/// from any caller share the one buffer.
	/// </summary>
	private static Queue<MetricEventData> s_event_queue;
	private static bool s_metrics_initialized;

	/// <summary>
	/// Builds every lookup table once per type load. Dictionary.Add throws on a duplicate key, so
	/// each enum value or tutorial type may appear only once per table.
	/// </summary>
	static GameMetrics()
	{
		Dictionary<PlayerResourceType, string> dictionary = new Dictionary<PlayerResourceType, string>();
		dictionary.Add(PlayerResourceType.CurrencyLimited, "Coins");
		dictionary.Add(PlayerResourceType.CurrencyPrimary, "Tickets");
		dictionary.Add(PlayerResourceType.CurrencyPremium, "Gems");
		dictionary.Add(PlayerResourceType.XP, "Exp");
		dictionary.Add(PlayerResourceType.PrizeWheelSpin, "Spins");
		RESOURCE_NAME = dictionary;
		Dictionary<SpawnSource, string> dictionary2 = new Dictionary<SpawnSource, string>();
		dictionary2.Add(SpawnSource.Normal, "Normal");
		dictionary2.Add(SpawnSource.ClawBonus, "ClawProc");
		dictionary2.Add(SpawnSource.PrizeLineProc, "PrizeLineProc");
		dictionary2.Add(SpawnSource.MissionAction, "MissionAction");
		dictionary2.Add(SpawnSource.MissionAssistance, "MissionAssistance");
		dictionary2.Add(SpawnSource.Tutorial, "Tutorial");
		SPAWN_SOURCE = dictionary2;
		Dictionary<AcquisitionType, string> dictionary3 = new Dictionary<AcquisitionType, string>();
		dictionary3.Add(AcquisitionType.ClawGrab, "ClawCollection");
		dictionary3.Add(AcquisitionType.PrizeWheel, "PrizeWheel");
		dictionary3.Add(AcquisitionType.MissionReward, "MissionReward");
		dictionary3.Add(AcquisitionType.PowerRandomAcquisition, "RaptureCollection");
		dictionary3.Add(AcquisitionType.PowerTornado, "TornadoCollection");
		dictionary3.Add(AcquisitionType.PowerExplosion, "ExplosionCollection");
		dictionary3.Add(AcquisitionType.PowerLightning, "LightningCollection");
		dictionary3.Add(AcquisitionType.BoostMagnetClaw, "MagnetCollection");
		dictionary3.Add(AcquisitionType.MysteryReward, "MysteryReward");
		ACQUISITION_TYPE = dictionary3;
		Dictionary<BoostType, string> dictionary4 = new Dictionary<BoostType, string>();
		dictionary4.Add(BoostType.ResourceMultiplier, "ResourceDoubler");
		dictionary4.Add(BoostType.MagnetClaw, "MagnetClaw");
		dictionary4.Add(BoostType.FastRope, "FastClaw");
		BOOST_NAME = dictionary4;
		Dictionary<ClawBonusType, string> dictionary5 = new Dictionary<ClawBonusType, string>();
		dictionary5.Add(ClawBonusType.PlayerResourceRandom, "ProcRandomResources");
		dictionary5.Add(ClawBonusType.BoostResourceMultiplier, "ProcDoublerBoost");
		dictionary5.Add(ClawBonusType.BoostMagnetClaw, "ProcMagnetBoost");
		dictionary5.Add(ClawBonusType.BoostFastRope, "ProcFastBoost");
		dictionary5.Add(ClawBonusType.Random, "ProcRandomPower");
		dictionary5.Add(ClawBonusType.PowerTornado, "ProcTornado");
		dictionary5.Add(ClawBonusType.PowerSpawnUncommonLoot, "ProcRareSpawn");
		dictionary5.Add(ClawBonusType.PowerExplosion, "ProcExplosion");
		dictionary5.Add(ClawBonusType.PowerAcquisitionRandom, "ProcMultipleCollection");
		dictionary5.Add(ClawBonusType.PowerLightning, "ProcLightning");
		CLAW_BONUS_NAME = dictionary5;
		Dictionary<PlayerResourceSource, string> dictionary6 = new Dictionary<PlayerResourceSource, string>();
		dictionary6.Add(PlayerResourceSource.Bin, "ItemCollection");
		dictionary6.Add(PlayerResourceSource.IAP, "IAP");
		dictionary6.Add(PlayerResourceSource.PrizeWheel, "PrizeWheel");
		dictionary6.Add(PlayerResourceSource.ClawBonus, "ClawProc");
		dictionary6.Add(PlayerResourceSource.SellClaw, "SellClaw");
		dictionary6.Add(PlayerResourceSource.SellPrize, "SellPrize");
		dictionary6.Add(PlayerResourceSource.ShopCurrencyPremium, "GemTransaction");
		dictionary6.Add(PlayerResourceSource.ShopCurrencyPrimary, "TicketShopTransaction");
		dictionary6.Add(PlayerResourceSource.Grab, "GrabPress");
		dictionary6.Add(PlayerResourceSource.GrabRefund, "GrabRefund");
		dictionary6.Add(PlayerResourceSource.ClawAttributeUpgrade, "ClawUpgrade");
		dictionary6.Add(PlayerResourceSource.LevelUpReward, "LevelUpReward");
		dictionary6.Add(PlayerResourceSource.Tutorial, "Tutorial");
		dictionary6.Add(PlayerResourceSource.PlayerActivatedRegen, "ManualCoinCollection");
		dictionary6.Add(PlayerResourceSource.Facebook, "Facebook");
		dictionary6.Add(PlayerResourceSource.Mission, "MissionReward");
		dictionary6.Add(PlayerResourceSource.MissionSkip, "MissionSkip");
		dictionary6.Add(PlayerResourceSource.Login, "LoginReward");
		dictionary6.Add(PlayerResourceSource.Notifications, "Notifications");
		dictionary6.Add(PlayerResourceSource.AdVideo, "VideoAd");
		dictionary6.Add(PlayerResourceSource.AdOfferWall, "OfferWall");
		dictionary6.Add(PlayerResourceSource.MysteryReward, "MysteryRewardVideo");
		PLAYER_RESOURCE_CHANGE_SOURCE = dictionary6;
		Dictionary<System.Type, string> dictionary7 = new Dictionary<System.Type, string>();
		dictionary7.Add(typeof(TutorialScreenMachine00), "EnterMachine");
		dictionary7.Add(typeof(TutorialHUDBottomGrab00), "1stGrab");
		dictionary7.Add(typeof(TutorialToastPrizeLine00), "1stPrize");
		dictionary7.Add(typeof(TutorialJoystick00), "MoveJoystick");
		dictionary7.Add(typeof(TutorialJoystick01), "MoveToPrize");
		dictionary7.Add(typeof(TutorialHUDBottomGrab01), "2ndGrab");
		dictionary7.Add(typeof(TutorialToastPrizeLine01), "2ndPrize");
		dictionary7.Add(typeof(TutorialFreePrizeWheelSpin00), "FreeSpin");
		dictionary7.Add(typeof(TutorialScreenPrizeWheel00), "PrizeWheelScreen");
		dictionary7.Add(typeof(TutorialScreenPrizeWheel01), "1stSpin");
		dictionary7.Add(typeof(TutorialCapsuleUnlock01), "UnlockBoost");
		dictionary7.Add(typeof(TutorialToastPrizeLine02), "1stPrizeLine");
		dictionary7.Add(typeof(TutorialScreenPrizeLines00), "PrizeScreen1");
		dictionary7.Add(typeof(TutorialScreenPrizeLines01), "PrizeScreen2");
		TUTORIAL_METRICS = dictionary7;
		// Starts with an empty queue and with initialization unset, so events go to the queue
		// until the advertiser ID arrives.
		s_event_queue = new Queue<MetricEventData>();
		s_metrics_initialized = false;
	}

	private void Awake()
	{
		// Publishes this component as the shared instance so other code can reach it through the
		// singleton accessor.
		MonoBehaviourSingleton<GameMetrics>.Instance = this;
	}

	/// <summary>
	/// Name used for the "Reward" field of mystery reward events. A resource reward gives its table
	/// name, or null when its resource type is not mapped; an any-prize reward gives the fixed
	/// "AnyPrize"; a loot reward gives its LootID; any other reward gives an empty string.
	/// </summary>
	private string get_reward_metrics_name(RewardBase reward)
	{
		// The RewardResource check comes first, so a reward matching several of these types is
		// named as a resource.
		if (reward is RewardResource)
		{
			RewardResource rewardResource = reward as RewardResource;
			string value = null;
			if (!RESOURCE_NAME.TryGetValue(rewardResource.ResourceType, out value))
			{
				return null;
			}
			return value;
		}
		if (reward is RewardAnyPrize)
		{
			return "AnyPrize";
		}
		if (reward is RewardLoot)
		{
			return (reward as RewardLoot).LootID;
		}
		return string.Empty;
	}

	/// <summary>
	/// Resource rewards report their amount, for example 250 becomes "250". Every other reward
	/// counts as one item.
	/// </summary>
	private string get_reward_metrics_value(RewardBase reward)
	{
		RewardResource rewardResource = reward as RewardResource;
		if (rewardResource != null)
		{
			return rewardResource.Amount.ToString();
		}
		return "1";
	}

	/// <summary>
	/// Sends the current limited-currency balance with the tap, and stamps the shop show time so a
	/// later shop dismiss has a start time to measure from.
	/// </summary>
	private void on_add_currency_limited_click_listener()
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Coins"] = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyLimited).ToString()
		};
		track_event(new MetricEventData("CoinPlusButtonPressed", "UI", "HUD", values));
		m_screen_show_time[typeof(ScreenShop).ToString()] = Time.time;
	}

	private void on_add_currency_premium_click_listener()
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Gems"] = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyPremium).ToString()
		};
		track_event(new MetricEventData("GemPlusButtonPressed", "UI", "HUD", values));
		m_screen_show_time[typeof(ScreenShop).ToString()] = Time.time;
	}

	/// <summary>
	/// Called once the device advertiser ID is known; it starts the analytics backend and then
	/// flushes everything buffered so far.
	/// </summary>
	private void on_advertiser_id_obtained_listener(string id)
	{
		bool optOut = false;
		Metrics.initialize(id, Main.IsFirstSession, optOut);
		// The flag must be set before draining: track_event checks it, and while it is still false
		// every dequeued event would go back into the queue and the loop would never end.
		s_metrics_initialized = true;
		// Drains in FIFO order, so buffered events reach Metrics in the order they happened.
		while (s_event_queue.Count > 0)
		{
			track_event(s_event_queue.Dequeue());
		}
	}

	private void on_all_current_prize_lines_complete_listener()
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Machine"] = MachineManager.CurrentMachineType.ToString()
		};
		track_event(new MetricEventData("MachineCompleted", "Progression", values));
	}

	private void on_app_invite_completed_listener(List<string> friend_ids, string request_id)
	{
		// The amount is the number of friend IDs passed in; request_id is not reported.
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Amount"] = friend_ids.Count.ToString()
		};
		track_event(new MetricEventData("InvitesSent", "Facebook", values));
	}

	/// <summary>
	/// Boost types missing from BOOST_NAME send nothing.
	/// </summary>
	private void on_boost_activated_listener(Boost boost, BoostActivationType activation_type, float time_added)
	{
		string value = null;
		if (BOOST_NAME.TryGetValue(boost.BoostType, out value))
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["Type"] = value,
				["Time"] = Mathf.CeilToInt(time_added).ToString(),
			};
			track_event(new MetricEventData("BoostActivated", "Items", values));
		}
	}

	private void on_boost_offer_accepted_listener(BoostOffer offer)
	{
		string value = null;
		if (BOOST_NAME.TryGetValue(offer.BoostType, out value))
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["Type"] = value,
				["Gems"] = offer.Product.Price.ChangeAmount.ToString()
			};
			track_event(new MetricEventData("PurchaseBoostOffer", "UI", "Toasts", values));
		}
	}

	private void on_boost_offer_available_listener(BoostOffer boost_offer)
	{
		string value = null;
		if (BOOST_NAME.TryGetValue(boost_offer.BoostType, out value))
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["Type"] = value
			};
			track_event(new MetricEventData("BoostOfferImpression", "UI", "Toasts", values));
		}
	}

	private void on_boost_offer_viewed_listener(BoostOffer offer)
	{
		string value = null;
		if (BOOST_NAME.TryGetValue(offer.BoostType, out value))
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["Type"] = value
			};
			track_event(new MetricEventData("TapBoostOffer", "UI", "Toasts", values));
		}
	}

	/// <summary>
	/// Reports the boost name, a gem figure and the boost's IAP activation duration; unmapped boost
	/// types send nothing.
	/// </summary>
	private void on_boost_purchased_listener(ProductStandardBoost product)
	{
		string value = null;
		if (BOOST_NAME.TryGetValue(product.BoostType, out value))
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["Boost"] = value,
				["Gems"] = (MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(product.Price.ResourceType) + product.Price.ChangeAmount).ToString(),
				["Time"] = MonoBehaviourSingleton<BoostManager>.Instance.get_boost(product.BoostType).ActivationDurationIAP.ToString()
			};
			track_event(new MetricEventData("PurchaseBoost", "Shop", values));
		}
	}

	private void on_button_free_currency_limited_clicked_listener()
	{
		track_event(new MetricEventData("TapFreeCoinsButton", "FreeOffers"));
	}

	private void on_button_free_currency_premium_clicked_listener()
	{
		track_event(new MetricEventData("TapFreeGemsButton", "FreeOffers"));
	}

	private void on_button_shop_clicked_listener()
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Gems"] = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyPremium).ToString()
		};
		track_event(new MetricEventData("ShopButtonPressed", "UI", "HUD", values));
		// Stamps the shop show time, as the HUD plus buttons do.
		m_screen_show_time[typeof(ScreenShop).ToString()] = Time.time;
	}

	private void on_claw_equiped_listener(ClawSaveData current, ClawSaveData previous)
	{
		track_event(new MetricEventData("EquipClaw", "Inventory"));
	}

	/// <summary>
	/// Reports the proc's bonus name and level; bonus types missing from CLAW_BONUS_NAME are
	/// dropped.
	/// </summary>
	private void on_claw_proc_listener(ClawBonusBase claw_bonus)
	{
		string value = null;
		if (CLAW_BONUS_NAME.TryGetValue(claw_bonus.ClawBonusType, out value))
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["Attribute"] = value,
				["Level"] = claw_bonus.Level.ToString()
			};
			track_event(new MetricEventData("ClawProc", "Grabbing", values));
		}
	}

	/// <summary>
	/// Only limited currency, primary currency and XP get a name; any other resource type leaves
	/// value null, and the IsNullOrEmpty check then skips the event.
	/// </summary>
	private void on_claw_resource_proc_listener(PlayerResourceType resource_type, int amount, int attribute_level)
	{
		string value = null;
		switch (resource_type)
		{
		case PlayerResourceType.CurrencyLimited:
			value = "ProcBonusCoins";
			break;
		case PlayerResourceType.CurrencyPrimary:
			value = "ProcBonusTickets";
			break;
		case PlayerResourceType.XP:
			value = "ProcBonusExp";
			break;
		}
		if (!string.IsNullOrEmpty(value))
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["Attribute"] = value,
				["Level"] = attribute_level.ToString()
			};
			track_event(new MetricEventData("ClawProc", "Grabbing", values));
		}
	}

	/// <summary>
	/// Reports the claw's sell value in tickets, as computed by ClawHelper.
	/// </summary>
	private void on_claw_sold_listener(ClawSaveData claw_save_data)
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Tickets"] = MonoBehaviourSingleton<ClawHelper>.Instance.get_sell_value(claw_save_data).ChangeAmount.ToString()
		};
		track_event(new MetricEventData("SellClaw", "Inventory", values));
	}

	/// <summary>
	/// Two claw states matter. WaitingForReturn copies the grip detector's collisions, and Opening
	/// while the rope waits at the bin counts a failure and reports one DropItem per object still
	/// held.
	/// </summary>
	private void on_claw_state_change_listener(ClawState claw_state)
	{
		if (claw_state == ClawState.WaitingForReturn)
		{
			// Copies into a new list, so later changes to the detector's collision set do not
			// change the snapshot.
			m_grabbed_objects = new List<WorldObject>(ClawManager.Current.GripDetector.Collisions);
		}
		if (claw_state == ClawState.Opening && MonoBehaviourSingleton<Rope>.Instance.State == RopeState.WaitingAtBin)
		{
			// Incremented once per opening at the bin, before the loop, so every DropItem from
			// that opening carries the same count.
			m_consecutive_fails++;
			foreach (WorldObject m_grabbed_object in m_grabbed_objects)
			{
				// Skips destroyed or null entries; with an empty snapshot the counter still
				// increments but no events are sent.
				if (m_grabbed_object != null)
				{
					Dictionary<string, string> values = new Dictionary<string, string>
					{
						["ID"] = m_grabbed_object.LootReference.UniqueID,
						["Failures"] = m_consecutive_fails.ToString()
					};
					track_event(new MetricEventData("DropItem", "Grabbing", values));
				}
			}
		}
	}

	private void on_claw_upgraded_listener(ClawSaveData claw_save_data, ClawAttribute[] upgraded_attributes)
	{
		// Only the claw's level is reported; the list of upgraded attributes is not.
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Level"] = claw_save_data.Level.ToString()
		};
		track_event(new MetricEventData("UpgradeClaw", "Inventory", values));
	}

	private void on_feedback_click_listener()
	{
		track_event(new MetricEventData("ContactUs", "Feedback"));
	}

	/// <summary>
	/// Defaults to Reward "Null" and Amount "1" when the notification grants nothing (a
	/// ChangeAmount of zero or less).
	/// </summary>
	private void on_game_notification_processed_listener(GameNotificationBase notif)
	{
		string value = "Null";
		string value2 = "1";
		// A positive reward reports its amount and resource name, for example 50 gems. If the
		// resource type is not in RESOURCE_NAME, no event is sent at all.
		if (notif.Reward.ChangeAmount > 0)
		{
			value2 = notif.Reward.ChangeAmount.ToString();
			if (!RESOURCE_NAME.TryGetValue(notif.Reward.ResourceType, out value))
			{
				return;
			}
		}
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Name"] = notif.NotificationType.ToString(),
			["Reward"] = value,
			["Amount"] = value2
		};
		track_event(new MetricEventData("Local", "Notifications", values));
	}

	/// <summary>
	/// Runs when the grab attempt statistic changes. A Depleted event comes first if the current
	/// machine's next grab can no longer be paid for, and an ActivateGrab event with the idle time
	/// always follows.
	/// </summary>
	private void on_grab_attempts_changed_listener(int delta)
	{
		// The null check keeps the cost lookup off when no machine is loaded; in that case only
		// the ActivateGrab event is sent.
		if (MachineManager.CurrentMachine != null && !MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(MachineManager.CurrentMachine.GrabAttemptCost))
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["Machine"] = MachineManager.CurrentMachineType.ToString()
			};
			track_event(new MetricEventData("Depleted", "Resources", "Coins", values));
		}
		// Idle seconds are sent in tenths and truncated, for example 2.37 s becomes 23. The
		// counter is then cleared, so the next grab measures from this one.
		int num = (int)(m_idle_grab_counter * 10f);
		m_idle_grab_counter = 0f;
		Dictionary<string, string> values2 = new Dictionary<string, string>
		{
			["Time"] = num.ToString()
		};
		track_event(new MetricEventData("ActivateGrab", "Grabbing", values2));
	}

	private void on_highest_app_user_friend_count_changed_listener(int delta)
	{
		// Reports the delta passed by the event, not the new friend total.
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Amount"] = delta.ToString()
		};
		track_event(new MetricEventData("FriendsAdded", "Facebook", values));
	}

	/// <summary>
	/// Handles ad-system rewards passed by reference. Amounts of zero or less are ignored, and the
	/// provider name decides between an offer-wall report and a video report.
	/// </summary>
	private void on_incentivized_award_points_listener(ref RewardGrantedInfo info)
	{
		if (info.m_reward_amount > 0)
		{
			string providerName = info.m_provider_name;
			// Providers whose name contains the checked substring are reported as offer-wall
			// completions; every other provider goes through the video path, which has its own
			// filter.
			if (providerName.Contains("Beldarex"))
			{
				track_beldarex_points_awarded(info.m_reward_amount);
			}
			else
			{
				track_video_points_awarded(info.m_reward_amount);
			}
		}
	}

	private void on_level_increased_listener(int level)
	{
		// Updates the global "MachineLevel" value in Metrics before the LevelUp event is sent, and
		// then reports all three currency balances at the time of the level-up.
		Metrics.add_global_event_data("MachineLevel", level.ToString());
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Gems"] = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyPremium).ToString(),
			["Coins"] = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyLimited).ToString(),
			["Tickets"] = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyPrimary).ToString()
		};
		track_event(new MetricEventData("LevelUp", "Progression", values));
	}

	private void on_level_loaded_event_listener(int level)
	{
		// On load only the global level value is refreshed; no event is sent.
		Metrics.add_global_event_data("MachineLevel", level.ToString());
	}

	private void on_login_complete_listener()
	{
		track_event(new MetricEventData("Connect", "Facebook"));
	}

	/// <summary>
	/// Prize wheel acquisitions are skipped entirely here, because on_prize_wheel_spin_listener
	/// reports them.
	/// </summary>
	private void on_loot_acquired_listener(LootEventData loot_event_data)
	{
		if (loot_event_data.acquisition_type != AcquisitionType.PrizeWheel)
		{
			// Only direct claw grabs and magnet-claw grabs clear the failure streak; power-based
			// collections leave it as it is.
			if (loot_event_data.acquisition_type == AcquisitionType.ClawGrab || loot_event_data.acquisition_type == AcquisitionType.BoostMagnetClaw)
			{
				m_consecutive_fails = 0;
			}
			string value = null;
			// The reset above happens even when the acquisition type has no name and no Collect
			// event is sent.
			if (ACQUISITION_TYPE.TryGetValue(loot_event_data.acquisition_type, out value))
			{
				Dictionary<string, string> values = new Dictionary<string, string>
				{
					["Type"] = value,
					["ID"] = loot_event_data.loot.UniqueID,
					["Grabs"] = loot_event_data.grabs_elapsed.ToString()
				};
				track_event(new MetricEventData("Collect", "Items", values));
			}
		}
	}

	/// <summary>
	/// Reports entry into a machine with prize-line progress as a whole percentage.
	/// </summary>
	private void on_machine_setup_listener(Machine machine)
	{
		int value = 0;
		int value2 = 0;
		MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line_status(machine.MachineType, out value, out value2);
		// A total of zero sends nothing, which also keeps the division below from dividing by
		// zero.
		if (value2 > 0)
		{
			// Floats are used so the ratio is not cut to zero by integer division, and the
			// percentage is truncated: 3 of 8 completed gives 37.5, which becomes 37.
			int num = (int)((float)value / (float)value2 * 100f);
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["Machine"] = machine.MachineType.ToString(),
				["Progress"] = num.ToString()
			};
			track_event(new MetricEventData("EnterMachine", "UI", "Navigation", values));
		}
	}

	private void on_machine_unlocked_listener(MachineType type)
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Machine"] = type.ToString()
		};
		track_event(new MetricEventData("MachineUnlocked", "Progression", values));
	}

	/// <summary>
	/// Classifies a completed or skipped mission and extracts a numeric ID; preset missions are
	/// also reported to the missions funnel.
	/// </summary>
	private void on_mission_complete_listener(Mission mission, bool force_skipped)
	{
		LinearMissionGenerator linearMissionGenerator = MonoBehaviourSingleton<MissionManager>.Instance.LinearMissionGenerators.FirstOrDefault((LinearMissionGenerator x) => x.UniqueGeneratorID == mission.UniqueGeneratorID);
		// Missions whose generator ID matches one of the manager's linear generators count as
		// "Preset"; all others count as "Generated".
		string value = (!(linearMissionGenerator == null)) ? "Preset" : "Generated";
		string primaryType = force_skipped ? "Skipped" : "Completed";
		int result = 0;
		// Takes the first run of digits in the generator ID, so "chain12_step3" gives 12. With no
		// digits, the match value is empty and parsing fails; a run too large for an int also
		// fails. Both cases report int.MaxValue.
		if (!int.TryParse(Regex.Match(mission.UniqueGeneratorID, "\\d+").Value, out result))
		{
			result = int.MaxValue;
		}
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Type"] = value,
			["ID"] = result.ToString()
		};
		track_event(new MetricEventData(primaryType, "Progression", "Missions", values));
		// The funnel event is only sent for preset missions, using the same parsed ID.
		if (linearMissionGenerator != null)
		{
			Dictionary<string, string> values2 = new Dictionary<string, string>
			{
				["ID"] = result.ToString()
			};
			track_event(new MetricEventData("Missions", "Funnels", values2));
		}
	}

	/// <summary>
	/// The reward name can be null or empty here (see get_reward_metrics_name); the dictionary
	/// stores that value as it is.
	/// </summary>
	private void on_mystery_reward_declined_listener(RewardBase reward)
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Reward"] = get_reward_metrics_name(reward),
			["Amount"] = get_reward_metrics_value(reward)
		};
		track_event(new MetricEventData("OfferRejected", "FreeOffers", "MysteryBox", values));
	}

	private void on_mystery_reward_requested_listener(RewardBase reward)
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Reward"] = get_reward_metrics_name(reward),
			["Amount"] = get_reward_metrics_value(reward)
		};
		track_event(new MetricEventData("OfferAccepted", "FreeOffers", "MysteryBox", values));
	}

	/// <summary>
	/// Spawns from sources missing from SPAWN_SOURCE are not reported.
	/// </summary>
	private void on_object_spawned_listener(WorldObject obj)
	{
		string value = null;
		if (SPAWN_SOURCE.TryGetValue(obj.SpawnSource, out value))
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["Source"] = value,
				["ID"] = obj.LootReference.UniqueID
			};
			track_event(new MetricEventData("Spawn", "Items", values));
		}
	}

	/// <summary>
	/// Only the premium sale popup and the mystery reward popup are reported; every other popup is
	/// ignored.
	/// </summary>
	private void on_popup_show_listener(PopupBase popup)
	{
		if (popup is PopupSaleCurrencyPremium)
		{
			track_event(new MetricEventData("SalePopUp", "UI", "SaleImpressions"));
		}
		else if (popup is PopupMysteryReward)
		{
			track_event(new MetricEventData("PopUpImpression", "FreeOffers", "MysteryBox"));
		}
	}

	private void on_popup_starter_pack_shown_from_pending_listener()
	{
		track_event(new MetricEventData("StarterPackPopUp", "UI", "SaleImpressions"));
	}

	private void on_post_to_feed_listener(FeedPostType type)
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Name"] = type.ToString()
		};
		track_event(new MetricEventData("Share", "Facebook", values));
	}

	private void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Machine"] = MachineManager.CurrentMachineType.ToString(),
			["PrizeLine"] = prize_line.DisplayName.Replace(" ", null),
			["Rank"] = prize_line.Level.ToString()
		};
		track_event(new MetricEventData("PrizeLineCompleted", "Progression", values));
	}

	private void on_prize_line_toaster_activated_listener(PrizeLine prize_line)
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["PrizeLine"] = prize_line.DisplayName.Replace(" ", null)
		};
		track_event(new MetricEventData("TapPrizeLineToast", "UI", "Navigation", values));
	}

	/// <summary>
	/// The spin counter goes up before the loot is checked, so spins whose loot sends no event
	/// still count toward the exit-screen total.
	/// </summary>
	private void on_prize_wheel_spin_listener(LootBase loot, bool free_spin)
	{
		int value = 1;
		string value2 = null;
		m_prize_wheel_spins++;
		// Prizes report their UniqueID with amount 1. Resource rewards report a name and their
		// amount. Claw capsules report "Claw" with amount 1. Any other loot sends no event.
		if (loot is LootPrize)
		{
			LootPrize lootPrize = (LootPrize)loot;
			value2 = lootPrize.UniqueID;
		}
		else if (loot is LootPrizeWheelResource)
		{
			LootPrizeWheelResource lootPrizeWheelResource = (LootPrizeWheelResource)loot;
			RewardResource acquisitionReward = lootPrizeWheelResource.AcquisitionReward;
			string value3 = "Jackpot";
			// Premium currency short-circuits the lookup and keeps the name "Jackpot". Other
			// resources use their RESOURCE_NAME entry, and resources missing from the table return
			// without an event.
			if (acquisitionReward.ResourceType != PlayerResourceType.CurrencyPremium && !RESOURCE_NAME.TryGetValue(acquisitionReward.ResourceType, out value3))
			{
				return;
			}
			value2 = value3;
			value = acquisitionReward.Amount;
		}
		else
		{
			if (!(loot is LootCapsuleClaw))
			{
				return;
			}
			value2 = "Claw";
		}
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Type"] = (free_spin ? "Free" : "Paid"),
			["Reward"] = value2,
			["Amount"] = value.ToString()
		};
		track_event(new MetricEventData("PrizeWheelSpin", "UI", values));
	}

	private void on_prizes_sold_listener(LootPrize prize, int count)
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Machine"] = prize.MachineType.ToString(),
			["Prize"] = prize.UniqueID,
			["Tickets"] = (prize.SellValue.ChangeAmount * count).ToString()
		};
		track_event(new MetricEventData("SellPrize", "Inventory", values));
	}

	/// <summary>
	/// Sends a different shop event for each product class. The same dictionary is used by all
	/// three type checks, and each branch fills only the keys it needs.
	/// </summary>
	private void on_product_purchased_listener(ProductBase product)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		ProductStandardCurrencyLimited productStandardCurrencyLimited = product as ProductStandardCurrencyLimited;
		if (productStandardCurrencyLimited != null)
		{
			// The package is the variant's integer value after "Tier", for example variant 2
			// becomes "Tier2". Gems adds the price's ChangeAmount to the current balance of the
			// price's resource.
			values["Package"] = "Tier" + ((int)productStandardCurrencyLimited.ProductVariant).ToString();
			values["Gems"] = (MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(productStandardCurrencyLimited.Price.ResourceType) + productStandardCurrencyLimited.Price.ChangeAmount).ToString();
			values["Coins"] = productStandardCurrencyLimited.Amount.ToString();
			track_event(new MetricEventData("PurchaseCoins", "Shop", values));
		}
		ProductIAPCurrencyLimited productIAPCurrencyLimited = product as ProductIAPCurrencyLimited;
		if (productIAPCurrencyLimited != null)
		{
			// IsOnSale is sent as "True" or "False"; the coin value is the limited-currency
			// balance at the time of the event.
			values["Sale"] = productIAPCurrencyLimited.IsOnSale.ToString();
			values["Package"] = "Variant" + ((int)productIAPCurrencyLimited.ProductVariant).ToString();
			values["Coins"] = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyLimited).ToString();
			track_event(new MetricEventData("PurchaseCoins", "Shop", values));
		}
		ProductIAPCurrencyPremium productIAPCurrencyPremium = product as ProductIAPCurrencyPremium;
		if (productIAPCurrencyPremium != null)
		{
			// Variants at or above PackOne are reported as starter packs, and their gem value is
			// the balance minus the pack's amount: with 120 gems held and a 100-gem pack the value
			// is "20".
			if (productIAPCurrencyPremium.ProductVariant >= ProductIAPCurrencyPremium.Variant.PackOne)
			{
				values["Gems"] = (MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyPremium) - productIAPCurrencyPremium.Amount).ToString();
				track_event(new MetricEventData("PurchaseStarterPack", "Shop", values));
			}
			else
			{
				values["Sale"] = productIAPCurrencyPremium.IsOnSale.ToString();
				values["Package"] = "Variant" + ((int)productIAPCurrencyPremium.ProductVariant).ToString();
				values["Gems"] = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyPremium).ToString();
				track_event(new MetricEventData("PurchaseGems", "Shop", values));
			}
		}
	}

	private void on_rate_us_clicked_listener()
	{
		track_event(new MetricEventData("RateGame", "Feedback"));
	}

	/// <summary>
	/// Sends a resource event only when both the resource type and the change source have names;
	/// any other combination is dropped.
	/// </summary>
	private void on_resource_changed_listener(PlayerResourceType type, int new_value, int delta, PlayerResourceSource source)
	{
		string value = null;
		if (RESOURCE_NAME.TryGetValue(type, out value))
		{
			string value2 = null;
			if (PLAYER_RESOURCE_CHANGE_SOURCE.TryGetValue(source, out value2))
			{
				// A delta of zero counts as "Earned". The amount is sent without its sign, so a
				// delta of -25 gives "Spent" with Amount "25".
				string primaryType = (delta >= 0) ? "Earned" : "Spent";
				Dictionary<string, string> values = new Dictionary<string, string>
				{
					["Source"] = value2,
					["Amount"] = Mathf.Abs(delta).ToString()
				};
				// The resource name becomes the event's third category, for example "Earned" under
				// "Resources" and then "Coins".
				track_event(new MetricEventData(primaryType, "Resources", value, values));
				// A second event is sent when the change comes from a mystery reward and the last
				// web redirect came from the capsule mystery reward.
				if (source == PlayerResourceSource.MysteryReward && GameHelperPC2.LastWebRedirectSource == WebRedirectSource.CapsuleMysteryReward)
				{
					Dictionary<string, string> values2 = new Dictionary<string, string>
					{
						["Reward"] = value,
						["Amount"] = Mathf.Abs(delta).ToString()
					};
					track_event(new MetricEventData("VideoCompleted", "FreeOffers", "MysteryBox", values2));
				}
			}
		}
	}

	/// <summary>
	/// Sends an exit event with time spent for the prize-lines, claw and shop screens, and the spin
	/// count for the prize wheel screen; other screens send nothing.
	/// </summary>
	private void on_screen_dismiss_listener(ScreenBase screen)
	{
		string key = screen.GetType().ToString();
		// The show time is read for every dismissed screen before the type checks, so each screen
		// type must already have an entry, which on_screen_show_listener writes. Elapsed seconds
		// are truncated: shown at 10.0 and dismissed at 73.9 gives 63.
		int num = (int)(Time.time - m_screen_show_time[key]);
		Dictionary<string, string> values = new Dictionary<string, string>();
		if (screen is ScreenPrizeLines)
		{
			values["Machine"] = (screen as ScreenPrizeLines).MachineType.ToString();
			values["Time"] = num.ToString();
			track_event(new MetricEventData("ExitPrizeScreen", "UI", "Navigation", values));
		}
		else if (screen is ScreenClaws)
		{
			values["Time"] = num.ToString();
			track_event(new MetricEventData("ExitClawScreen", "UI", "Navigation", values));
		}
		else if (screen is ScreenShop)
		{
			values["Time"] = num.ToString();
			track_event(new MetricEventData("ExitShopScreen", "UI", "Navigation", values));
		}
		else if (screen is ScreenPrizeWheel)
		{
			values["Spins"] = m_prize_wheel_spins.ToString();
			track_event(new MetricEventData("ExitPrizeWheelScreen", "UI", "Navigation", values));
			// Clears the counter only after it has been reported, so the next visit to the wheel
			// counts from zero.
			m_prize_wheel_spins = 0;
		}
	}

	private void on_screen_show_listener(ScreenBase screen)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		if (screen is ScreenPrizeLines)
		{
			values["Machine"] = (screen as ScreenPrizeLines).MachineType.ToString();
			track_event(new MetricEventData("EnterPrizeScreen", "UI", "Navigation", values));
		}
		else if (screen is ScreenClaws)
		{
			values["Amount"] = MonoBehaviourSingleton<ClawInventory>.Instance.Claws.Count.ToString();
			track_event(new MetricEventData("EnterClawScreen", "UI", "Navigation", values));
		}
		else if (screen is ScreenMachines)
		{
			track_event(new MetricEventData("EnterMachineSelectionScreen", "UI", "Navigation"));
		}
		// This check is separate from the chain above, so it is tested for every screen. The prize
		// wheel event carries the number of free spins held.
		if (screen is ScreenPrizeWheel)
		{
			values["Spins"] = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrizeWheelSpin).ToString();
			track_event(new MetricEventData("EnterPrizeWheelScreen", "UI", "Navigation", values));
		}
		// Written for every screen shown, including screens that send no event, so their dismissal
		// can still find a start time.
		m_screen_show_time[screen.GetType().ToString()] = Time.time;
	}

	/// <summary>
	/// Subscribes every listener to its static game event; until it runs, only the Awake and Update
	/// behavior is active. C# events accept duplicate subscriptions, so a second call would make
	/// each listener fire twice per event.
	/// </summary>
	public void on_setup()
	{
		Player.on_level_loaded_event += on_level_loaded_event_listener;
		Player.on_level_increased_event += on_level_increased_listener;
		Main.on_machine_setup_complete_event += on_machine_setup_listener;
		Statistics.on_grab_attempts_changed_event += on_grab_attempts_changed_listener;
		ScreenBase.on_screen_show_event += on_screen_show_listener;
		ScreenBase.on_screen_dismiss_event += on_screen_dismiss_listener;
		HUDBottom.on_button_shop_clicked_event += on_button_shop_clicked_listener;
		HUDBottom.on_button_free_currency_limited_clicked_event += on_button_free_currency_limited_clicked_listener;
		HUDBottom.on_button_free_currency_premium_clicked_event += on_button_free_currency_premium_clicked_listener;
		HUDTop.on_add_currency_limited_click_event += on_add_currency_limited_click_listener;
		HUDTop.on_add_currency_premium_click_event += on_add_currency_premium_click_listener;
		LootBase.on_loot_acquired_event += on_loot_acquired_listener;
		ScreenPrizeWheel.on_prize_wheel_spin_event += on_prize_wheel_spin_listener;
		PlayerResource.on_resource_changed_event += on_resource_changed_listener;
		WorldObjectFactory.on_object_spawned_event += on_object_spawned_listener;
		ClawLogic.on_claw_state_change_event += on_claw_state_change_listener;
		ClawBonusBase.on_claw_proc_event += on_claw_proc_listener;
		PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
		PrizeLineManager.on_all_current_prize_lines_complete_event += on_all_current_prize_lines_complete_listener;
		RewardLevelUnlockMachine.on_machine_unlocked_event += on_machine_unlocked_listener;
		Boost.on_boost_activated_event += on_boost_activated_listener;
		ToastPrizeLine.on_prize_line_toaster_activated_event += on_prize_line_toaster_activated_listener;
		BoostManager.on_boost_offer_available_event += on_boost_offer_available_listener;
		BoostOffer.on_boost_offer_accepted_event += on_boost_offer_accepted_listener;
		BoostOffer.on_boost_offer_viewed_event += on_boost_offer_viewed_listener;
		PopupBase.on_popup_show_event += on_popup_show_listener;
		PopupStarterPack.on_popup_starter_pack_shown_from_pending_event += on_popup_starter_pack_shown_from_pending_listener;
		LootPrize.on_prizes_sold_event += on_prizes_sold_listener;
		ClawInventory.on_claw_sold_event += on_claw_sold_listener;
		ClawInventory.on_claw_equiped_event += on_claw_equiped_listener;
		ClawSaveData.on_claw_upgraded_event += on_claw_upgraded_listener;
		ClawBonusPlayerResourceRandom.on_claw_resource_proc_event += on_claw_resource_proc_listener;
		ProductStandardBoost.on_boost_purchased_event += on_boost_purchased_listener;
		ProductBase.on_purchased_event += on_product_purchased_listener;
		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
		Mission.on_mission_complete_event += on_mission_complete_listener;
		PopupSettings.on_feedback_click_event += on_feedback_click_listener;
		PopupRateUs.on_rate_us_clicked_event += on_rate_us_clicked_listener;
		GameNotificationManager.on_game_notification_processed_event += on_game_notification_processed_listener;
		PopupMysteryReward.on_mystery_reward_requested_event += on_mystery_reward_requested_listener;
		PopupMysteryReward.on_mystery_reward_declined_event += on_mystery_reward_declined_listener;
		DeviceUtilities.OnAdvertiserIDObtained += on_advertiser_id_obtained_listener;
		GCFacebookManager.on_app_invite_completed_event += on_app_invite_completed_listener;
		GCFacebookManager.on_login_complete_event += on_login_complete_listener;
		SocialManager.on_highest_app_user_friend_count_changed_event += on_highest_app_user_friend_count_changed_listener;
		SocialManager.on_post_to_feed_event += on_post_to_feed_listener;
		AdSystem.OnIncentivizedRewardGrantedEvent += on_incentivized_award_points_listener;
	}

	/// <summary>
	/// Looks up the tutorial's exact runtime type, so a subclass of a listed tutorial is not
	/// matched. Total play time is rounded up to whole seconds.
	/// </summary>
	private void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		string value = null;
		if (TUTORIAL_METRICS.TryGetValue(tutorial.GetType(), out value))
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["Time"] = Mathf.CeilToInt(Main.PlayTimeSeconds).ToString()
			};
			track_event(new MetricEventData(value, "Funnels", "FTUE", values));
		}
	}

	/// <summary>
	/// Static entry point used by every listener. Before initialization events are queued, and
	/// afterward they go straight to Metrics.
	/// </summary>
	public static void track_event(MetricEventData data)
	{
		if (!s_metrics_initialized)
		{
			s_event_queue.Enqueue(data);
		}
		else
		{
			Metrics.track_event(data);
		}
	}

	/// <summary>
	/// Offer-wall rewards are reported as coins with the awarded points.
	/// </summary>
	private void track_beldarex_points_awarded(int points)
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			["Coins"] = points.ToString()
		};
		track_event(new MetricEventData("OfferWallOfferCompleted", "FreeOffers", values));
	}

	/// <summary>
	/// Sends an event only when the last web redirect came from the free premium currency button.
	/// The gem amount comes from the configured variable, not from the points parameter.
	/// </summary>
	private void track_video_points_awarded(int points)
	{
		if (GameHelperPC2.LastWebRedirectSource == WebRedirectSource.FreeCurrencyPremium)
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["Gems"] = ABVariables.VIDEO_CURRENCY_PREMIUM_REWARD_AMOUNT.Value.ToString()
			};
			track_event(new MetricEventData("FreeGemsVideoCompleted", "FreeOffers", values));
		}
	}

	/// <summary>
	/// Idle time grows only while the world is not paused, so paused time does not count toward the
	/// next ActivateGrab value.
	/// </summary>
	private void Update()
	{
		if (!Main.IsWorldPaused)
		{
			m_idle_grab_counter += Time.deltaTime;
		}
	}
}
