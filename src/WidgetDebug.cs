/*
 * Runs an in-game debug menu on an NGUI popup list, plus an info label that shows live values.
 * Each menu level is a FunctionMenu whose labels map to actions, and it is rebuilt by calling
 * again the populate method that made it. Opening a level pushes it on m_menu_stack unless the top
 * already has the same Name, so a rebuild replaces what is shown without adding a level, and a
 * '...Go Back' entry pops one level. Only NUM_ITEMS entries show at a time, paged by
 * m_function_index through the up and down buttons or the scroll wheel. Game events hide or show
 * the panel and trim the stack when screens change. init caches the info background, restores the
 * saved anchor side and subscribes to those events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class WidgetDebug : MonoBehaviour
{
	#region Classes
	/// <summary>
	/// One level of the debug menu: a label-to-action dictionary plus the delegate that builds it.
	/// Entries are never removed, so refresh_menu gets new content by calling Populate, which
	/// builds a new instance.
	/// </summary>
	private class FunctionMenu
	{
		/// <summary>
		/// Populate must not be null, because its Method name is read here at once. Every rebuild
		/// by the same populate code gets the same Name, which is how open_sub_menu tells a refresh
		/// from a new level. An auto_refresh_interval of 0 turns timed rebuilds off.
		/// can_click_repeat keeps the list open after a click and adds press repeaters to its rows.
		/// </summary>
		public FunctionMenu(Action populate, float auto_refresh_interval = 0.0f, bool can_click_repeat = false)
		{
			Populate = populate;
			Name = populate.Method.Name;
			FunctionDictionary = new Dictionary<string, Action>();
			AutoRefreshInterval = auto_refresh_interval;
			CanClickRepeat = can_click_repeat;
		}

		/// <summary>
		/// Adds a row that can be clicked but does nothing, used for read-only counters, timers and
		/// greyed entries.
		/// </summary>
		public void insert_into_menu(string item_name)
		{
			insert_into_menu(item_name, no_op);
		}

		/// <summary>
		/// A null action drops the entry entirely. A label already present keeps its first action,
		/// so two items with the same text show once. Labels are the keys, so a changed colour
		/// prefix makes a different entry.
		/// </summary>
		public void insert_into_menu(string item_name, Action action_to_execute)
		{
			if (action_to_execute != null && !FunctionDictionary.ContainsKey(item_name))
			{
				FunctionDictionary.Add(item_name, action_to_execute);
			}
		}

		private void no_op() { }

		public float AutoRefreshInterval { get; private set; }
		public bool CanClickRepeat { get; private set; }
		public Dictionary<string, Action> FunctionDictionary { get; private set; }
		public string Name { get; private set; }
		public Action Populate { get; private set; }
	}
	#endregion

	#region Constants
	/// <summary>
	/// Page size: how many entries the list shows at once, not counting the back entry.
	/// </summary>
	private const int NUM_ITEMS = 11;
	private const float BUTTON_PADDING = 5.0f;				// Pixel distance between anchor and buttons
	/// <summary>
	/// Label and key of the entry that pops one menu level; set_current_menu always places it first
	/// on the page.
	/// </summary>
	private const string BACK_SELECTION = "...Go Back";
	/// <summary>
	/// Save key for the primary anchor side, read in init and written by change_anchor.
	/// </summary>
	private const string ANCHOR_SAVE_KEY = "DebugAnchor";
	/// <summary>
	/// Colour tag put in front of a label to mark a toggle or item as currently on.
	/// </summary>
	private const string COLOR_ACTIVE = "[92CD00]";
	private const string START_SALE = "Start {0} sale";
	#endregion

	#region Properties
	[SerializeField] private UIPanel m_panel;
	[SerializeField] private UIPopupList m_popup_list;
	[SerializeField] private GameObject m_button_down;
	[SerializeField] private GameObject m_button_up;
	[SerializeField] private GameObject m_button_skip;
	[SerializeField] private UIAnchor m_anchor_primary;
	[SerializeField] private UIAnchor m_anchor_secondary;
	[SerializeField] private UILabel m_label_info;
	/// <summary>
	/// Rate and delay are handed to each OnClickRepeater that open_sub_menu adds for click-repeat
	/// menus.
	/// </summary>
	[SerializeField] private float m_repeater_click_rate;
	[SerializeField] private float m_repeater_delay;

	/// <summary>
	/// Prize wheel slot chosen in the prize wheel menu. It is kept across menu opens and only moved
	/// by change_prize_wheel_index.
	/// </summary>
	private int m_prize_wheel_index;
	/// <summary>
	/// Time.time of the last Populate call; Update compares it with the current menu's
	/// AutoRefreshInterval.
	/// </summary>
	private float m_last_refresh_time = 0.0f;
	/// <summary>
	/// Index of the first non-back entry on the shown page. It is shared by all menus and reset
	/// only by go_back_a_menu, set_player_level and the objective pick, so a sub menu opened
	/// without a reset starts at the same offset.
	/// </summary>
	private int m_function_index = 0;
	private FPSCounter m_fps_counter;
	/// <summary>
	/// The menu whose entries are shown; replaced on every open_sub_menu, rebuilds included.
	/// </summary>
	private FunctionMenu m_current_menu;

	/// <summary>
	/// Menu levels from the main menu at the bottom to the current one at the top. A rebuild does
	/// not push, so the top can be an older instance of the menu on screen.
	/// </summary>
	private Stack<FunctionMenu> m_menu_stack = new Stack<FunctionMenu>();
	private UISprite m_background_info;
	/// <summary>
	/// Info lines in display order; Update calls each one and joins the results with newlines.
	/// </summary>
	private List<Func<string>> m_info_functions = new List<Func<string>>();
	#endregion

	#region Init
	/// <summary>
	/// Sets the popup value, caches the info background sprite, hides the info label, applies the
	/// saved anchor side, places the info label and buttons, then subscribes the listeners below.
	/// reposition_info reads the cached sprite, so the cache step comes before it.
	/// </summary>
	public void init()
	{
		m_popup_list.value = "Debug";
		m_background_info = m_label_info.GetComponentInChildren<UISprite>();
		NGUITools.SetActive(m_label_info, false);
		// The saved side defaults to the current primary side. Only a saved BottomRight changes
		// anything: both anchors take the right-hand layout and the popup's x is mirrored, the
		// same steps change_anchor takes when switching to the right.
		if (SaveSystem.get_enum(ANCHOR_SAVE_KEY, m_anchor_primary.side) == UIAnchor.Side.BottomRight)
		{
			m_anchor_primary.side = UIAnchor.Side.BottomRight;
			m_anchor_secondary.side = UIAnchor.Side.BottomLeft;
			m_popup_list.transform.localPosition = new Vector3(-m_popup_list.transform.localPosition.x, m_popup_list.transform.localPosition.y, 0);
		}
		// Both placements depend on the anchor sides just set, so they run after that check.
		reposition_info();
		refresh_buttons();

		UICamera.onScreenResize += on_screen_resize_listener;
		Main.on_machine_setup_start_event += on_machine_setup_start_listener;
		Main.on_machine_setup_complete_event += on_machine_setup_complete_listener;
		PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
		ScreenBase.on_screen_show_event += on_screen_show_listener;
		ScreenBase.on_screen_dismiss_event += on_screen_dismiss_listener;
		ScreenPrizeWheel.on_prize_wheel_spin_event += on_prize_wheel_spin_listener;
		ScreenPrizeWheel.on_prize_wheel_complete_event += on_prize_wheel_complete_listener;
		ToastBase.on_dismiss_tweens_finished_event += on_toast_dismiss_tweens_finished_listener;
		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
		TutorialBase.on_tutorial_show_event += on_tutorial_show_listener;
	}
	#endregion

	#region UpdateLoop
	/// <summary>
	/// While the info label is showing, rebuilds its text from every info function each frame and
	/// repositions it against the background sprite. While the list is open, a wheel scroll pages
	/// the list. Without a scroll, a menu with an auto refresh interval is rebuilt once that much
	/// time has passed since the last Populate.
	/// </summary>
	private void Update()
	{
		if (m_label_info.gameObject.activeSelf && m_info_functions.Count > 0)
		{
			// The first line starts the string so no newline leads it; each later line is appended
			// after a newline.
			string info = m_info_functions[0].Invoke();
			for (int i = 1; i < m_info_functions.Count; i++)
			{
				info += '\n' + m_info_functions[i].Invoke();
			}
			m_label_info.text = info;
			reposition_info();
		}

		if (m_popup_list.isOpen)
		{
			// A positive scroll pages up and a negative one pages down. Both go through the click
			// handlers, which ignore the step while that button is hidden.
			float scroll = Input.GetAxis("Mouse ScrollWheel");
			if (scroll > 0.0f)
			{
				on_up_click();
			}
			else if (scroll < 0.0f)
			{
				on_down_click();
			}
			else if (m_current_menu.AutoRefreshInterval > 0.0f && Time.time - m_last_refresh_time >= m_current_menu.AutoRefreshInterval)
			{
				// Example: with a 1.0 interval and the last Populate at 10.2, the rebuild runs on
				// the first frame at or after 11.2.
				refresh_menu();
			}
		}
	}
	#endregion

	#region Listeners
	private void on_ad_manager_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_ad_manager_menu, 1.0f);
		menu.insert_into_menu("Interstitials Not Available", () => { });
		menu.insert_into_menu("Force Show Interstitial", () => { MonoBehaviourSingleton<AdManager>.Instance.debug_force_show_interstitial(); });
		open_sub_menu(menu);
	}

	/// <summary>
	/// Each item moves XP through add_xp to a fraction of the way through the current level, rather
	/// than adding a fixed amount on top.
	/// </summary>
	private void on_add_percent_xp()
	{
		FunctionMenu menu = new FunctionMenu(on_add_percent_xp);
		menu.insert_into_menu(" +1% XP", () =>
		{
			add_xp(0.01f);
		});
		menu.insert_into_menu(" +10% XP", () =>
		{
			add_xp(0.10f);
		});
		menu.insert_into_menu("Set to 99% XP", () =>
		{
			add_xp(0.99f);
		});
		menu.insert_into_menu("Set to 100% XP", () =>
		{
			add_xp(1f);
		});
		open_sub_menu(menu);
	}

	/// <summary>
	/// Populate is a lambda that rebuilds for the same boost, so refreshes stay on it, and the one
	/// second interval keeps the timer row current. Active boosts show their remaining time, Extend
	/// and Reset; inactive ones only offer Activate.
	/// </summary>
	private void on_boost_specific_menu(Boost boost)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_boost_specific_menu(boost);
		}, 1.0f);

		if (boost.IsActive)
		{
			menu.insert_into_menu(StringDefinitions.build_timer(boost.TimeRemaining), () => { });
			menu.insert_into_menu("Extend", () =>
			{
				boost.activate(BoostActivationType.Shop);
			});
			menu.insert_into_menu("Reset", () => { boost.debug_deactivate(); });
		}
		else
		{
			menu.insert_into_menu("Activate", () =>
			{
				boost.activate(BoostActivationType.Shop);
			});
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Refreshes each second for the offer timer. Once BoostManager reports the maximum active
	/// count, inactive boosts appear as grey rows with no action, so none can be opened. Active
	/// boosts carry the active colour and open their own menu.
	/// </summary>
	private void on_boosts_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_boosts_menu, 1.0f);
		menu.insert_into_menu("Next Offer Query: " + StringDefinitions.build_timer(MonoBehaviourSingleton<BoostManager>.Instance.TimeUntilOffer));
		// Deactivates every boost in the manager's list, active or not.
		menu.insert_into_menu("Clear All", () => { MonoBehaviourSingleton<BoostManager>.Instance.Boosts.ForEach((Boost x) => { x.debug_deactivate(); }); });
		List<Boost> boosts = MonoBehaviourSingleton<BoostManager>.Instance.Boosts;
		for (int i = 0; i < boosts.Count; i++)
		{
			Boost boost = boosts[i];
			if (MonoBehaviourSingleton<BoostManager>.Instance.HasMaxActiveBoosts && !boost.IsActive)
			{
				menu.insert_into_menu("[555555]" + boost.DisplayName);
			}
			else
			{
				menu.insert_into_menu((boost.IsActive ? COLOR_ACTIVE : string.Empty) + boost.DisplayName + "...", () =>
				{
					on_boost_specific_menu(boost);
				});
			}
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Lists the machine's prize lines sorted by PrizeLineType as read-only rows. A line at level 2
	/// of 5 reads ' (2/5) Name::Bonus'.
	/// </summary>
	private void on_change_prize_line_machine_selected(MachineType type, int change_value)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_change_prize_line_machine_selected(type, change_value);
		});

		// FindAll returns a new list, so the sort below leaves the manager's own list in its
		// order.
		List<PrizeLine> prize_lines = MonoBehaviourSingleton<PrizeLineManager>.Instance.PrizeLines.FindAll(x => x.MachineType == type);
		prize_lines.Sort((x, y) => x.PrizeLineType.CompareTo(y.PrizeLineType));
		for (int i = 0; i < prize_lines.Count; i++)
		{
			PrizeLine prize_line = prize_lines[i];
			if (prize_line != null)
			{
				object[] param = new object[]
				{
					prize_line.Level,
					PrizeLine.MAX_LEVEL,
					prize_line.DisplayName,
					prize_line.BonusType.ToString()
				};
				menu.insert_into_menu(string.Format(" ({0}/{1}) {2}::{3}", param), () => { });
			}
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Offers only unlocked machines; each entry opens that machine's prize line list and passes
	/// change_value on.
	/// </summary>
	private void on_change_prize_line_menu(int change_value)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_change_prize_line_menu(change_value);
		});
		List<Machine> machines = MonoBehaviourSingleton<MachineManager>.Instance.Machines;
		for (int i = 0; i < machines.Count; i++)
		{
			Machine machine = machines[i];
			if (machine.Unlocked)
			{
				menu.insert_into_menu(machine.MachineType.ToString() + "...", () =>
				{
					on_change_prize_line_machine_selected(machine.MachineType, change_value);
				});
			}
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Each toggle label is built from the current flag, so the active colour follows the value
	/// after the rebuild that comes after every click. While automation runs, Automate stops it;
	/// otherwise Automate starts it and hides the list.
	/// </summary>
	private void on_claw_automation_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_claw_automation_menu);
		if (MonoBehaviourSingleton<ClawAutomation>.Instance.Active)
		{
			// The method group binds to the instance fetched at build time, and the click calls
			// stop on that instance.
			menu.insert_into_menu(COLOR_ACTIVE + "Automate", MonoBehaviourSingleton<ClawAutomation>.Instance.stop);
		}
		else
		{
			menu.insert_into_menu("Automate", () =>
			{
				MonoBehaviourSingleton<ClawAutomation>.Instance.start();
				close_popup_list();
			});
		}
		menu.insert_into_menu((MonoBehaviourSingleton<ClawAutomation>.Instance.Guarantee ? COLOR_ACTIVE : string.Empty) + "Guarantee", () =>
		{
			MonoBehaviourSingleton<ClawAutomation>.Instance.Guarantee = !MonoBehaviourSingleton<ClawAutomation>.Instance.Guarantee;
		});
		menu.insert_into_menu((MonoBehaviourSingleton<ClawAutomation>.Instance.RefillOnEmpty ? COLOR_ACTIVE : string.Empty) + "Refill On Empty", () =>
		{
			MonoBehaviourSingleton<ClawAutomation>.Instance.RefillOnEmpty = !MonoBehaviourSingleton<ClawAutomation>.Instance.RefillOnEmpty;
		});
		menu.insert_into_menu((MonoBehaviourSingleton<ClawAutomation>.Instance.DismissUI ? COLOR_ACTIVE : string.Empty) + "Dismiss UI", () =>
		{
			MonoBehaviourSingleton<ClawAutomation>.Instance.DismissUI = !MonoBehaviourSingleton<ClawAutomation>.Instance.DismissUI;
		});
		menu.insert_into_menu((MonoBehaviourSingleton<ClawAutomation>.Instance.PortalMode ? COLOR_ACTIVE : string.Empty) + "Portal Mode", () =>
		{
			MonoBehaviourSingleton<ClawAutomation>.Instance.PortalMode = !MonoBehaviourSingleton<ClawAutomation>.Instance.PortalMode;
		});
		menu.insert_into_menu((MonoBehaviourSingleton<ClawAutomation>.Instance.AIRandom ? COLOR_ACTIVE : string.Empty) + "AI: Random", () =>
		{
			MonoBehaviourSingleton<ClawAutomation>.Instance.AIRandom = !MonoBehaviourSingleton<ClawAutomation>.Instance.AIRandom;
		});
		menu.insert_into_menu((MonoBehaviourSingleton<ClawAutomation>.Instance.AIMinMax ? COLOR_ACTIVE : string.Empty) + "AI: Min/Max", () =>
		{
			MonoBehaviourSingleton<ClawAutomation>.Instance.AIMinMax = !MonoBehaviourSingleton<ClawAutomation>.Instance.AIMinMax;
		});
		menu.insert_into_menu((MonoBehaviourSingleton<ClawAutomation>.Instance.AIPrizes ? COLOR_ACTIVE : string.Empty) + "AI: Prizes", () =>
		{
			MonoBehaviourSingleton<ClawAutomation>.Instance.AIPrizes = !MonoBehaviourSingleton<ClawAutomation>.Instance.AIPrizes;
		});
		open_sub_menu(menu);
	}

	/// <summary>
	/// Three flag toggles on ClawCheats; each label carries the active colour while its flag is
	/// set.
	/// </summary>
	private void on_claw_cheats_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_claw_cheats_menu);
		menu.insert_into_menu((MonoBehaviourSingleton<ClawCheats>.Instance.AlwaysProc ? COLOR_ACTIVE : string.Empty) + "Always Proc", () =>
		{
			MonoBehaviourSingleton<ClawCheats>.Instance.AlwaysProc = !MonoBehaviourSingleton<ClawCheats>.Instance.AlwaysProc;
		});
		menu.insert_into_menu((MonoBehaviourSingleton<ClawCheats>.Instance.DisableForcedFailureChecks ? COLOR_ACTIVE : string.Empty) + "Disable Forced Failure Checks", () =>
		{
			MonoBehaviourSingleton<ClawCheats>.Instance.DisableForcedFailureChecks = !MonoBehaviourSingleton<ClawCheats>.Instance.DisableForcedFailureChecks;
		});
		menu.insert_into_menu((MonoBehaviourSingleton<ClawCheats>.Instance.Guarantee ? COLOR_ACTIVE : string.Empty) + "Guarantee", () =>
		{
			MonoBehaviourSingleton<ClawCheats>.Instance.Guarantee = !MonoBehaviourSingleton<ClawCheats>.Instance.Guarantee;
		});
		open_sub_menu(menu);
	}

	/// <summary>
	/// Rows read like '(07) Name' for instance 7, because the ID is padded to two digits. The
	/// equipped claw gets the active colour. The full label, tag included, is passed on and becomes
	/// the first row of that claw's menu.
	/// </summary>
	private void on_claw_inventory_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_claw_inventory_menu);
		for (int i = 0; i < MonoBehaviourSingleton<ClawInventory>.Instance.Claws.Count; i++)
		{
			ClawSaveData data = MonoBehaviourSingleton<ClawInventory>.Instance.Claws[i];
			string item_name = '(' + data.InstanceID.ToString("00") + ") " + data.DisplayName;
			if (data == ClawInventory.Current)
			{
				item_name = COLOR_ACTIVE + item_name;
			}
			menu.insert_into_menu(item_name + "...", () =>
			{
				on_claw_menu(data, item_name);
			});
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Hub for the claw menus. Add New Claw acquires through the first current claw capsule that
	/// CapsuleManager returns.
	/// </summary>
	private void on_claw_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_claw_menu);
		menu.insert_into_menu("Automate...", on_claw_automation_menu);
		menu.insert_into_menu("Cheats...", on_claw_cheats_menu);
		menu.insert_into_menu("Claw Inventory...", on_claw_inventory_menu);
		menu.insert_into_menu("Sell Inventory", () => { MonoBehaviourSingleton<ClawInventory>.Instance.debug_sell_inventory(); });
		menu.insert_into_menu("Add New Claw", () =>
		{
			MonoBehaviourSingleton<CapsuleManager>.Instance.get_current_capsules<LootCapsuleClaw>()[0].on_acquisition(AcquisitionType.ClawGrab);
		});
		open_sub_menu(menu);
	}

	/// <summary>
	/// Shows the claw's level against its limit, its ID next to the equipped claw's ID, and each
	/// attribute's points as read-only rows. Upgrade appears only while Level differs from
	/// LevelLimit.
	/// </summary>
	private void on_claw_menu(ClawSaveData data, string item_name)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_claw_menu(data, item_name);
		});
		menu.insert_into_menu(item_name + "(L " + data.Level.ToString() + "/" + data.LevelLimit.ToString() + ")");
		menu.insert_into_menu("ID: " + data.InstanceID + " , " + ClawInventory.Current.InstanceID);

		if (data.Level != data.LevelLimit)
		{
			menu.insert_into_menu("Upgrade", () =>
			{
				data.upgrade();
			});
		}

		// Walks Attributes through its enumerator. Each row reads like 'Type (2/5)', built from
		// the bonus type, points and point limit.
		IEnumerator<ClawAttribute> attributes = data.Attributes.GetEnumerator();
		while (attributes.MoveNext())
		{
			ClawAttribute attribute = attributes.Current;
			string name = string.Format("{0} ({1}/{2})", attribute.ClawBonusType, attribute.Points, attribute.PointLimit);
			menu.insert_into_menu(name);
		}

		open_sub_menu(menu);
	}

	/// <summary>
	/// Click repeat is on, so holding an item keeps collecting and the menu is not rebuilt after
	/// each click.
	/// </summary>
	private void on_collect_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_collect_menu, 0.0f, true);
		menu.insert_into_menu("Random", () => { MonoBehaviourSingleton<WorldObjectFactory>.Instance.debug_collect_random_spawned_object(); });
		menu.insert_into_menu("Prize", () => { MonoBehaviourSingleton<WorldObjectFactory>.Instance.debug_collect_random_spawned_object<LootPrize>(); });
		menu.insert_into_menu("Capsule", () => { MonoBehaviourSingleton<WorldObjectFactory>.Instance.debug_collect_random_spawned_object<LootCapsule>(); });
		menu.insert_into_menu("Boost Capsule", () => { MonoBehaviourSingleton<WorldObjectFactory>.Instance.debug_collect_random_spawned_object<LootCapsuleBoost>(); });
		menu.insert_into_menu("Claw Capsule", () => { MonoBehaviourSingleton<WorldObjectFactory>.Instance.debug_collect_random_spawned_object<LootCapsuleClaw>(); });
		menu.insert_into_menu("Resource Capsule", () => { MonoBehaviourSingleton<WorldObjectFactory>.Instance.debug_collect_random_spawned_object<LootCapsuleResource>(); });
		open_sub_menu(menu);
	}

	/// <summary>
	/// Refreshes each second so the two timer rows tick. The four items set the remaining time to
	/// 300, 60, 30 and 10 seconds.
	/// </summary>
	private void on_currency_limited_collection_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_currency_limited_collection_menu, 1.0f);
		menu.insert_into_menu("Time Left: " + StringDefinitions.build_timer(PlayerResourceCurrencyLimited.Instance.TimeRemaining));
		menu.insert_into_menu("Maturity Time: " + StringDefinitions.build_timer(PlayerResourceCurrencyLimited.Instance.MaturityTimeSpan));
		menu.insert_into_menu("5 Min Remaining", () => { PlayerResourceCurrencyLimited.Instance.debug_set_time_remaining(300); });
		menu.insert_into_menu("1 Min Remaining", () => { PlayerResourceCurrencyLimited.Instance.debug_set_time_remaining(60); });
		menu.insert_into_menu("30 sec Remaining", () => { PlayerResourceCurrencyLimited.Instance.debug_set_time_remaining(30); });
		menu.insert_into_menu("10 sec Remaining", () => { PlayerResourceCurrencyLimited.Instance.debug_set_time_remaining(10); });
		open_sub_menu(menu);
	}

	/// <summary>
	/// Entry point for the debug button. It closes an open list, builds the main menu the first
	/// time, and otherwise rebuilds the last current menu, which reopens it at the stored page.
	/// </summary>
	public void on_debug_click()
	{
		if (m_popup_list.isOpen)
		{
			m_popup_list.Close();
			refresh_buttons();
		}
		else if (m_current_menu == null)
		{
			create_main_menu();
		}
		else
		{
			refresh_menu();
		}
	}

	public void on_down_click()
	{
		if (m_button_down.activeSelf)
		{
			// Moves forward a page but stops where the last page is full. Example: 25 keys from
			// index 0 give min(14, 11) = 11, then min(14, 22) = 14. The key count includes the
			// back entry when one is present.
			m_function_index = Math.Min(Mathf.Max(0, m_current_menu.FunctionDictionary.Keys.Count - NUM_ITEMS), m_function_index + NUM_ITEMS);
			refresh_menu();
		}
	}

	private void on_facebook_menu()
	{

	}

	private void on_friends_menu()
	{
		
	}

	private void on_gc_automation_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_gc_automation_menu);
		menu.insert_into_menu("Log GCAutomation filepath", () => { });
		open_sub_menu(menu);
	}

	/// <summary>
	/// The data lengths and the two platform UIs appear only while signed in. The toast toggle
	/// label shows the flag's current value.
	/// </summary>
	private void on_google_play_games_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_google_play_games_menu);
		if (GooglePlayGamesProxy.Instance.IsAuthenticated)
		{
			menu.insert_into_menu("Data Loaded Length: " + GooglePlayGamesProxy.Instance.DataLoadedLength.ToString("N0"));
			menu.insert_into_menu("Data Sent Length: " + GooglePlayGamesProxy.Instance.DataSentLength.ToString("N0"));
			menu.insert_into_menu("Select Game UI", GooglePlayGamesProxy.Instance.show_select_saved_game_ui);
			// Binds the Unity Social achievements UI directly as the click action.
			menu.insert_into_menu("Show Achievements UI", UnityEngine.Social.ShowAchievementsUI);
		}
		menu.insert_into_menu("Toast Messages: " + GooglePlayGamesProxy.Instance.BroadcastLogEvents, () =>
		{
			GooglePlayGamesProxy.Instance.BroadcastLogEvents = !GooglePlayGamesProxy.Instance.BroadcastLogEvents;
		});

		open_sub_menu(menu);
	}

	/// <summary>
	/// Refreshes each second so the count row follows the increments; each item adds to
	/// Statistics.NumGrabAttempts.
	/// </summary>
	private void on_grab_count_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_grab_count_menu, 1.0f);
		menu.insert_into_menu("Grabs: " + Statistics.NumGrabAttempts.ToString());
		menu.insert_into_menu("+1 Grabs", () =>
		{
			Statistics.NumGrabAttempts += 1;
		});
		menu.insert_into_menu("+10 Grabs", () =>
		{
			Statistics.NumGrabAttempts += 10;
		});
		menu.insert_into_menu("+100 Grabs", () =>
		{
			Statistics.NumGrabAttempts += 100;
		});
		menu.insert_into_menu("+1000 Grabs", () =>
		{
			Statistics.NumGrabAttempts += 1000;
		});
		open_sub_menu(menu);
	}

	private void on_iap_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_iap_menu);
		menu.insert_into_menu("Starter Pack...", on_starter_pack_menu);
		menu.insert_into_menu("Gem Sale...", on_sale_currency_premium_menu);
		open_sub_menu(menu);
	}

	/// <summary>
	/// Each label gets the active colour while its function is in m_info_functions. Contains works
	/// with method groups because delegates for the same method and target compare equal.
	/// </summary>
	private void on_info_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_info_menu);

		menu.insert_into_menu("Clear Info", clear_info);
		menu.insert_into_menu((m_info_functions.Contains(get_grab_fail_rate_info) ? COLOR_ACTIVE : string.Empty) + "Grab Forced Failure Rate", toggle_grab_fail_rate_info);
		menu.insert_into_menu((m_info_functions.Contains(get_grab_attempts_info) ? COLOR_ACTIVE : string.Empty) + "Grab Attempts", toggle_grab_attempts_info);
		menu.insert_into_menu((m_info_functions.Contains(get_item_count_info) ? COLOR_ACTIVE : string.Empty) + "Items Count", toggle_item_count_info);
		menu.insert_into_menu((m_info_functions.Contains(get_date_time_info) ? COLOR_ACTIVE : string.Empty) + "DateTime", toggle_date_time_info);
		menu.insert_into_menu((m_info_functions.Contains(get_fps_info) ? COLOR_ACTIVE : string.Empty) + "FPS", toggle_fps_info);
		menu.insert_into_menu((m_info_functions.Contains(get_interstitial_placement_info) ? COLOR_ACTIVE : string.Empty) + "Interstitials", toggle_interstitial_info);

		open_sub_menu(menu);
	}

	private void on_leanplum_menu()
	{

	}

	private void on_login_rewards_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_login_rewards_menu);
		menu.insert_into_menu("CheckInDate: " + MonoBehaviourSingleton<LoginRewardManager>.Instance.LastCheckInDate.ToString());
		menu.insert_into_menu("Slots...", on_login_rewards_slot_menu);

		menu.insert_into_menu("Activate Next Reward", () =>
		{

		});
		menu.insert_into_menu("Reset Slots", () =>
		{
			MonoBehaviourSingleton<LoginRewardManager>.Instance.reset_slots();
		});
		menu.insert_into_menu("Reset System", () =>
		{

		});
		open_sub_menu(menu);
	}

	/// <summary>
	/// One read-only row per slot, labelled like 'Slots(03) ...' for index 3. The text is
	/// 'Complete' when the slot is done, 'Null' when it has no reward, and otherwise the reward's
	/// description.
	/// </summary>
	private void on_login_rewards_slot_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_login_rewards_slot_menu);
		for (int i = 0; i < MonoBehaviourSingleton<LoginRewardManager>.Instance.LoginRewardSlots.Count; i++)
		{
			LoginRewardSlot slot = MonoBehaviourSingleton<LoginRewardManager>.Instance.LoginRewardSlots[i];
			string name = null;
			if (slot.IsComplete)
			{
				name = "Complete";
			}
			else if (slot.Reward == null)
			{
				name = "Null";
			}
			else
			{
				name = StringDefinitions.build_description(slot.Reward);
			}
			menu.insert_into_menu("Slots(" + i.ToString("00") + ") " + name);
		}
		open_sub_menu(menu);
	}

	private void on_machine_setup_complete_listener(Machine machine)
	{
		show_if_available();
	}

	/// <summary>
	/// Hides the panel while a machine sets up; the setup-complete listener brings it back through
	/// show_if_available.
	/// </summary>
	private void on_machine_setup_start_listener(Machine machine)
	{
		NGUITools.SetActive(m_panel, false);
	}

	/// <summary>
	/// Looks up the popup's selected label in the current menu and runs its action with a button
	/// sound. Unless the menu allows click repeat, the current menu is then rebuilt. If the action
	/// opened a sub menu, that rebuild hits the new menu, which reopens under the same Name without
	/// another push. The value is cleared afterwards whether or not a match was found.
	/// </summary>
	public void on_menu_item_selected()
	{
		if (m_current_menu != null)
		{
			Action action;
			if (m_current_menu.FunctionDictionary.TryGetValue(m_popup_list.value, out action))
			{
				if (action != null)
				{
					MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.ButtonMinor);
					action.Invoke();

					// Repeat menus skip the rebuild, because open_sub_menu would close and
					// recreate the list under a held press.
					if (!m_current_menu.CanClickRepeat)
					{
						refresh_menu();
					}
				}
			}
			m_popup_list.value = null;
		}
	}

	/// <summary>
	/// Lists reward generators by the part of their UniqueID after the last '::', so 'Group::Name'
	/// shows as 'Name'. Picking one starts a mission with the chosen objective and reward
	/// generators.
	/// </summary>
	private void on_mission_generator_rewards_menu(MissionSlot slot, ObjectiveGeneratorBase objective_generator)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_mission_generator_rewards_menu(slot, objective_generator);
		});

		for (int i = 0; i < MonoBehaviourSingleton<MissionManager>.Instance.RepeatableMissionGenerator.RewardGenerators.Count; i++)
		{
			RewardGeneratorBase reward_generator = MonoBehaviourSingleton<MissionManager>.Instance.RepeatableMissionGenerator.RewardGenerators[i];
			string name = reward_generator.UniqueID.Substring(reward_generator.UniqueID.LastIndexOf("::") + 2);
			menu.insert_into_menu(name, () =>
			{
				// Three steps back pop the rewards, objectives and slot menus and land on the
				// slots list.
				start_mission(slot, objective_generator, reward_generator, 3);
			});
		}

		open_sub_menu(menu);
	}

	private void on_mission_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_mission_menu);
		menu.insert_into_menu("Slots...", () => { on_mission_slots_menu(); });
		menu.insert_into_menu("Skip Linear Missions", () => { });
		menu.insert_into_menu("Reset Linear Missions", () => { });
		menu.insert_into_menu("Reset Repeatable Missions", () => { });
		open_sub_menu(menu);
	}

	/// <summary>
	/// Opens only when the slot holds a mission; otherwise nothing is opened and the current menu
	/// stays. Missions from the repeatable generator show 'Repeatable' and their objective
	/// generator ID after the last '::'. Others show 'Linear' and the mission's generator ID. The
	/// menu refreshes each second for the progress row.
	/// </summary>
	private void on_mission_slot_menu(MissionSlot slot)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_mission_slot_menu(slot);
		}, 1.0f);

		if (slot.Mission != null)
		{
			string type = "Linear";
			string id = slot.Mission.UniqueGeneratorID;
			if (id == MonoBehaviourSingleton<MissionManager>.Instance.RepeatableMissionGenerator.UniqueGeneratorID)
			{
				string objective_id = slot.Mission.Objective.UniqueObjectiveGeneratorID;
				id = objective_id.Remove(0, objective_id.LastIndexOf("::") + 2);
				type = "Repeatable";
			}

			menu.insert_into_menu("Type: " + type);
			menu.insert_into_menu("ID: " + id);
			menu.insert_into_menu("Objective: " + StringDefinitions.build_description(slot.Mission.Objective));
			menu.insert_into_menu("Reward: " + StringDefinitions.build_description(slot.Mission.Reward));

			string progress_info = null;
			ObjectiveAcquisitionBase objective_acquisition = slot.Mission.Objective as ObjectiveAcquisitionBase;
			if (objective_acquisition == null)
			{
				// Progress is a fraction, so 0.25 prints as 25%. Acquisition objectives also show
				// counts, as in 'Progress: 3/12 (25%)'.
				progress_info = string.Format("Progress: {0}%", slot.Mission.Objective.Progress * 100);
			}
			else
			{
				progress_info = string.Format("Progress: {0}/{1} ({2}%)", objective_acquisition.CurrentAcquisition, objective_acquisition.RequiredAcquisition, (slot.Mission.Objective.Progress * 100f));
			}
			menu.insert_into_menu(progress_info);

			// Skip is offered until progress equals exactly 1. After skipping, pending popups are
			// shown.
			if (slot.Mission.Objective.Progress != 1.0f)
			{
				menu.insert_into_menu("Skip", () =>
				{
					slot.Mission.Objective.skip(true);
					MonoBehaviourSingleton<PopupManager>.Instance.show_pending_popups();
				});
			}

			menu.insert_into_menu("Force Specific Objective/Reward...", () =>
			{
				on_repeatable_mission_generator_objectives_menu(slot);
			});
			open_sub_menu(menu);
		}
	}

	/// <summary>
	/// One row per slot, as '[index] text...'. Locked slots show their unlock level and empty slots
	/// 'NULL', both with no action; the others open the slot menu. Refreshes each second.
	/// </summary>
	private void on_mission_slots_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_mission_slots_menu, 1.0f);

		for (int i = 0; i < MonoBehaviourSingleton<MissionManager>.Instance.Slots.Count; i++)
		{
			string name = null;
			MissionSlot slot = MonoBehaviourSingleton<MissionManager>.Instance.Slots[i];
			Action slot_action = () =>
			{
				on_mission_slot_menu(slot);
			};

			if (!slot.IsUnlocked)
			{
				name = "Locked Until " + slot.UnlockLevel.ToString();
				slot_action = () => { };
			}
			else if (slot.Mission == null)
			{
				name = "NULL";
				slot_action = () => { };
			}
			else
			{
				name = StringDefinitions.build_description(slot.Mission.Objective);
			}
			menu.insert_into_menu("[" + i.ToString() + "] " + name + "...", slot_action);
		}
		open_sub_menu(menu);
	}

	private void on_plugins_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_plugins_menu);
		menu.insert_into_menu("AdManager...", on_ad_manager_menu);
		menu.insert_into_menu("Facebook...", on_facebook_menu);
		menu.insert_into_menu("Google Play Games...", on_google_play_games_menu);
		menu.insert_into_menu("Leanplum...", on_leanplum_menu);
		menu.insert_into_menu("Beldarex...", on_beldarex_menu);
		menu.insert_into_menu("VideoAds...", on_video_ads_menu);
		open_sub_menu(menu);
	}

	/// <summary>
	/// Lists every power from PowerManager; each item activates it once with
	/// PowerActivationType.Shop.
	/// </summary>
	private void on_powers_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_powers_menu);
		for (int i = 0; i < MonoBehaviourSingleton<PowerManager>.Instance.Powers.Count; i++)
		{
			PowerBase power = MonoBehaviourSingleton<PowerManager>.Instance.Powers[i];
			menu.insert_into_menu(power.DisplayName, () =>
			{
				power.activate(PowerActivationType.Shop, 1);
			});
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Hides the panel; show_if_available restores it on later events.
	/// </summary>
	private void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
	{
		NGUITools.SetActive(m_panel, false);
	}

	/// <summary>
	/// Reset sets every prize line to level 0. Max passes int.MaxValue and leaves any limit to
	/// debug_set_level. Increase and Decrease open the machine list with +1 or -1.
	/// </summary>
	private void on_prize_line_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_prize_line_menu);
		menu.insert_into_menu("Reset", () =>
		{
			MonoBehaviourSingleton<PrizeLineManager>.Instance.PrizeLines.ForEach((PrizeLine x) => { x.debug_set_level(0); });
		});
		menu.insert_into_menu("Max", () =>
		{
			MonoBehaviourSingleton<PrizeLineManager>.Instance.PrizeLines.ForEach((PrizeLine x) => { x.debug_set_level(int.MaxValue); });
		});
		menu.insert_into_menu("Specific...", on_specific_prize_line_menu);
		menu.insert_into_menu("Increase...", () =>
		{
			on_change_prize_line_menu(1);
		});
		menu.insert_into_menu("Decrease...", () =>
		{
			on_change_prize_line_menu(-1);
		});
		open_sub_menu(menu);
	}

	private void on_prize_lines_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_prize_lines_menu);
		menu.insert_into_menu("Unveil Prizes", () => { MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenPrizeLines>().debug_unveil_prizes(); });
		open_sub_menu(menu);
	}

	private void on_prize_wheel_complete_listener()
	{
		show_if_available();
	}

	/// <summary>
	/// Shows the stored wheel index and its slot type. Spin uses the stored index. Spin Next and
	/// Spin Previous move the index first and spin the result. Index++ and Index-- only move it,
	/// and the label follows on the rebuild after the click.
	/// </summary>
	private void on_prize_wheel_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_prize_wheel_menu);
		ScreenPrizeWheel screen = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenPrizeWheel>();
		menu.insert_into_menu(string.Format("Index: {0} ({1})", m_prize_wheel_index, screen.get_slot_type(m_prize_wheel_index)));
		menu.insert_into_menu("Spin", () => { screen.debug_spin(m_prize_wheel_index); });
		menu.insert_into_menu("Spin Next", () => { screen.debug_spin(change_prize_wheel_index(1)); });
		menu.insert_into_menu("Spin Previous", () => { screen.debug_spin(change_prize_wheel_index(-1)); });
		menu.insert_into_menu("Index++", () =>
		{
			change_prize_wheel_index(1);
		});
		menu.insert_into_menu("Index--", () =>
		{
			change_prize_wheel_index(-1);
		});
		open_sub_menu(menu);
	}

	private void on_prize_wheel_spin_listener(LootBase loot, bool free_spin)
	{
		NGUITools.SetActive(m_panel, false);
	}

	/// <summary>
	/// Lists the repeatable generator's objective generators by their ID after the last '::'.
	/// Inactive ones are grey rows with no action.
	/// </summary>
	private void on_repeatable_mission_generator_objectives_menu(MissionSlot slot)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_repeatable_mission_generator_objectives_menu(slot);
		});

		for (int i = 0; i < MonoBehaviourSingleton<MissionManager>.Instance.RepeatableMissionGenerator.ObjectiveGenerators.Count; i++)
		{
			ObjectiveGeneratorBase objective_generator = MonoBehaviourSingleton<MissionManager>.Instance.RepeatableMissionGenerator.ObjectiveGenerators[i];
			string name = objective_generator.UniqueID.Substring(objective_generator.UniqueID.LastIndexOf("::") + 2);
			if (objective_generator.IsGeneratorActive)
			{
				menu.insert_into_menu(name, () =>
				{
					// Opening a sub menu keeps the page offset, so it is reset here and the reward
					// list opens on its first page.
					m_function_index = 0;
					on_mission_generator_rewards_menu(slot, objective_generator);
				});
			}
			else
			{
				menu.insert_into_menu("[333333]" + name);
			}
		}

		open_sub_menu(menu);
	}

	/// <summary>
	/// Offers eight add amounts from 1 to 100,000,000, and XP also gets a percent submenu. Each add
	/// goes through add_resources, which also shows pending popups.
	/// </summary>
	private void on_resource_add(string player_resource_name, PlayerResourceType type)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_resource_add(player_resource_name, type);
		});
		menu.insert_into_menu(" +1 " + player_resource_name, () =>
		{
			add_resources(type, 1);
		});
		menu.insert_into_menu(" +10 " + player_resource_name, () =>
		{
			add_resources(type, 10);
		});
		menu.insert_into_menu(" +100 " + player_resource_name, () =>
		{
			add_resources(type, 100);
		});
		menu.insert_into_menu(" +1,000 " + player_resource_name, () =>
		{
			add_resources(type, 1000);
		});
		menu.insert_into_menu(" +10,000 " + player_resource_name, () =>
		{
			add_resources(type, 10000);
		});
		menu.insert_into_menu(" +100,000 " + player_resource_name, () =>
		{
			add_resources(type, 100000);
		});
		menu.insert_into_menu(" +1,000,000 " + player_resource_name, () =>
		{
			add_resources(type, 1000000);
		});
		menu.insert_into_menu(" +100,000,000 " + player_resource_name, () =>
		{
			add_resources(type, 100000000);
		});
		if (type == PlayerResourceType.XP)
		{
			menu.insert_into_menu("Percent...", on_add_percent_xp);
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Maps labels to resource types: Gems is CurrencyPremium, Tickets CurrencyPrimary, Coins
	/// CurrencyLimited and Free Spins PrizeWheelSpin.
	/// </summary>
	private void on_resource_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_resource_menu);
		menu.insert_into_menu("XP...", () =>
		{
			on_resource_sub_menu("XP", PlayerResourceType.XP);
		});
		menu.insert_into_menu("Gems...", () =>
		{
			on_resource_sub_menu("Gems", PlayerResourceType.CurrencyPremium);
		});
		menu.insert_into_menu("Tickets...", () =>
		{
			on_resource_sub_menu("Tickets", PlayerResourceType.CurrencyPrimary);
		});
		menu.insert_into_menu("Coins...", () =>
		{
			on_resource_sub_menu("Coins", PlayerResourceType.CurrencyLimited);
		});
		menu.insert_into_menu("Free Spins...", () =>
		{
			on_resource_sub_menu("Free Spins", PlayerResourceType.PrizeWheelSpin);
		});
		open_sub_menu(menu);
	}

	/// <summary>
	/// Shows the current amount with thousands separators. XP below the level cap gets Set Level in
	/// place of Subtract and Clear. Other resources, and XP at the cap, get Subtract and Clear.
	/// </summary>
	private void on_resource_sub_menu(string player_resource_name, PlayerResourceType type)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_resource_sub_menu(player_resource_name, type);
		});
		string current_amount = player_resource_name + ": " + MonoBehaviourSingleton <PlayerResourceManager>.Instance.get_amount(type).ToString("N0");
		menu.insert_into_menu(current_amount, () => { });
		if (type == PlayerResourceType.CurrencyLimited)
		{
			menu.insert_into_menu("Collection...", on_currency_limited_collection_menu);
		}
		menu.insert_into_menu("Add...", () =>
		{
			on_resource_add(player_resource_name, type);
		});
		if (type == PlayerResourceType.XP && !MonoBehaviourSingleton<Player>.Instance.IsAtLevelCap)
		{
			menu.insert_into_menu("Set Level...", on_set_player_level);
		}
		else
		{
			menu.insert_into_menu("Subtract...", () =>
			{
				on_resource_subtract(player_resource_name, type);
			});
			menu.insert_into_menu("[BB0000]Clear " + player_resource_name, () =>
			{
				// Clear removes the whole current amount in one call with the IAP source.
				MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(type, MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(type), PlayerResourceSource.IAP);
			});
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Offers six remove amounts from 1 to 100,000, each a single remove_amount call with the IAP
	/// source.
	/// </summary>
	private void on_resource_subtract(string player_resource_name, PlayerResourceType type)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_resource_subtract(player_resource_name, type);
		});
		menu.insert_into_menu(" -1 " + player_resource_name, () =>
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(type, 1, PlayerResourceSource.IAP);
		});
		menu.insert_into_menu(" -10 " + player_resource_name, () =>
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(type, 10, PlayerResourceSource.IAP);
		});
		menu.insert_into_menu(" -100 " + player_resource_name, () =>
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(type, 100, PlayerResourceSource.IAP);
		});
		menu.insert_into_menu(" -1,000 " + player_resource_name, () =>
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(type, 1000, PlayerResourceSource.IAP);
		});
		menu.insert_into_menu(" -10,000 " + player_resource_name, () =>
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(type, 10000, PlayerResourceSource.IAP);
		});
		menu.insert_into_menu(" -100,000 " + player_resource_name, () =>
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(type, 100000, PlayerResourceSource.IAP);
		});
		open_sub_menu(menu);
	}

	/// <summary>
	/// Refreshes each second. While a sale runs, shows its remaining time and can end it in 300, 60
	/// or 0 seconds. Otherwise shows the grabs left before activation, for example a threshold of
	/// 50 with 30 grabs gives 20, and the gem count against the activation amount. Process Sales is
	/// offered in both cases.
	/// </summary>
	private void on_sale_currency_premium_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_sale_currency_premium_menu, 1.0f);

		if (IAPHelper.IsSaleActive)
		{
			menu.insert_into_menu("Remaining: " + StringDefinitions.build_timer(SaleCurrencyPremiumBase.TimeRemainingSeconds), () => { });
			menu.insert_into_menu("End in 5:00", () => { SaleCurrencyPremiumBase.debug_end_early(300f); });
			menu.insert_into_menu("End in 1:00", () => { SaleCurrencyPremiumBase.debug_end_early(60f); });
			menu.insert_into_menu("End now", () => { SaleCurrencyPremiumBase.debug_end_early(0f); });
		}
		else
		{
			menu.insert_into_menu("Grabs Remaining: " + (SaleCurrencyPremiumBase.SaleActivationGrabCount - Statistics.NumGrabAttempts).ToString());
			menu.insert_into_menu(string.Format("Gems Count: {0}/{1}", MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyPremium), ABVariables.SALE_ACTIVATION_CURRENCY_PREMIUM.Value));
			menu.insert_into_menu("Apply Conditions", () => { SaleCurrencyPremiumBase.debug_apply_conditions(); });
		}

		menu.insert_into_menu("Process Sales", () =>
		{
			IAPHelper.process_sales();
		});
		open_sub_menu(menu);
	}

	/// <summary>
	/// When the prize lines or prize wheel screen closes with the list open, backs out until no
	/// stacked menu is that screen's menu, since those menus act on that screen. Then it rebuilds
	/// what is left.
	/// </summary>
	private void on_screen_dismiss_listener(ScreenBase screen)
	{
		if (m_popup_list.isOpen)
		{
			if (screen is ScreenPrizeLines)
			{
				// FirstOrDefault scans the whole stack, so each pass pops one level until the
				// named menu is gone, however deep it sits.
				while (m_menu_stack.FirstOrDefault(x => x.Name == "on_prize_lines_menu") != null)
				{
					go_back_a_menu();
				}
			}
			if (screen is ScreenPrizeWheel)
			{
				while (m_menu_stack.FirstOrDefault(x => x.Name == "on_prize_wheel_menu") != null)
				{
					go_back_a_menu();
				}
			}
			refresh_menu();
		}
	}

	private void on_screen_resize_listener()
	{
		toggle_game_object();
	}

	/// <summary>
	/// When any screen shows, leaves the World menu, which create_main_menu only offers while no
	/// screen is active. It also leaves the prize lines and wheel menus unless the shown screen is
	/// the one they belong to, then rebuilds.
	/// </summary>
	private void on_screen_show_listener(ScreenBase screen)
	{
		if (m_popup_list.isOpen)
		{
			while (m_menu_stack.FirstOrDefault(x => x.Name == "on_world_menu") != null)
			{
				go_back_a_menu();
			}

			if (!(screen is ScreenPrizeLines))
			{
				while (m_menu_stack.FirstOrDefault(x => x.Name == "on_prize_lines_menu") != null)
				{
					go_back_a_menu();
				}
			}
			if (!(screen is ScreenPrizeWheel))
			{
				while (m_menu_stack.FirstOrDefault(x => x.Name == "on_prize_wheel_menu") != null)
				{
					go_back_a_menu();
				}
			}
			refresh_menu();
		}
	}

	/// <summary>
	/// Lists levels from the next one up to min(max(level + 10, StarryNile unlock level),
	/// LevelCap). Example: level 4 with an unlock level of 20 and a cap of 50 gives 5 to 20; level
	/// 30 gives 31 to 40; with a cap of 35 it gives 31 to 35.
	/// </summary>
	private void on_set_player_level()
	{
		FunctionMenu menu = new FunctionMenu(on_set_player_level);
		int player_level = MonoBehaviourSingleton<Player>.Instance.Level;
		int machine_unlock_level = MonoBehaviourSingleton<MachineManager>.Instance.get_machine(MachineType.StarryNile).UnlockLevel;

		for (int level = player_level + 1, level_max = Mathf.Min(Mathf.Max(player_level + NUM_ITEMS - 1, machine_unlock_level), MonoBehaviourSingleton<Player>.Instance.LevelCap); level <= level_max; level++)
		{
			// Each iteration takes its own copy because a for loop variable is shared by all
			// iterations. Capturing level directly would give every item the value it holds after
			// the loop.
			int selected_level = level;
			menu.insert_into_menu(level.ToString("N0"), () =>
			{
				set_player_level(selected_level);
			});
		}

		open_sub_menu(menu);
	}

	/// <summary>
	/// Only updates the buttons, which hides the skip button once the machine tutorial is complete.
	/// </summary>
	public void on_skip_click()
	{
		refresh_buttons();
	}

	/// <summary>
	/// Click repeat is on, so holding an item keeps spawning without rebuilding the menu.
	/// </summary>
	private void on_spawn_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_spawn_menu, 0.0f, true);
		menu.insert_into_menu("Random", () =>
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn_random(SpawnSource.Normal, true);
		});
		menu.insert_into_menu("Prize", () =>
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn_random<LootPrize>(SpawnSource.Normal, true);
		});
		menu.insert_into_menu("Capsule", () =>
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn_random<LootCapsule>(SpawnSource.Normal, true);
		});
		menu.insert_into_menu("Boost Capsule", () =>
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn_random<LootCapsuleBoost>(SpawnSource.Normal, true);
		});
		menu.insert_into_menu("Claw Capsule", () =>
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn_random<LootCapsuleClaw>(SpawnSource.Normal, true);
		});
		menu.insert_into_menu("Resource Capsule", () =>
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn_random<LootCapsuleResource>(SpawnSource.Normal, true);
		});
		open_sub_menu(menu);
	}

	/// <summary>
	/// Each capsule category opens its generic capsule list, and each current prize line opens its
	/// prize list.
	/// </summary>
	private void on_specific_category_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_specific_category_menu);

		menu.insert_into_menu("Boost Capsules...", on_world_specific_capsules_menu<LootCapsuleBoost>);
		menu.insert_into_menu("Resource Capsules...", on_world_specific_capsules_menu<LootCapsuleResource>);
		menu.insert_into_menu("Claw Capsules...", on_world_specific_capsules_menu<LootCapsuleClaw>);
		menu.insert_into_menu("Mystery Reward Capsule...", on_world_specific_capsules_menu<LootCapsuleMysteryReward>);

		foreach (PrizeLine prize_line in MonoBehaviourSingleton<PrizeLineManager>.Instance.CurrentPrizeLines)
		{
			PrizeLine current_prize_line = prize_line;
			menu.insert_into_menu(current_prize_line.DisplayName + "...", () =>
			{
				on_specific_prize_line_menu(current_prize_line);
			});
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Builds the same sorted per-machine prize line list as the change menu, but each line opens
	/// its tier controls.
	/// </summary>
	private void on_specific_prize_line_machine_selected_menu(MachineType type)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_specific_prize_line_machine_selected_menu(type);
		});

		List<PrizeLine> prize_lines = MonoBehaviourSingleton<PrizeLineManager>.Instance.PrizeLines.FindAll(x => x.MachineType == type);
		prize_lines.Sort((x, y) => x.PrizeLineType.CompareTo(y.PrizeLineType));
		for (int i = 0; i < prize_lines.Count; i++)
		{
			PrizeLine prize_line = prize_lines[i];
			if (prize_line != null)
			{
				menu.insert_into_menu(prize_line.DisplayName + ": " + prize_line.BonusType.ToString() + "...", () =>
				{
					on_specific_prize_line_selected_menu(prize_line);
				});
			}
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// The labels show the level at build time; the rebuild after each click updates them. Each
	/// item moves the level by one through debug_set_level.
	/// </summary>
	private void on_specific_prize_line_selected_menu(PrizeLine prize_line)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_specific_prize_line_selected_menu(prize_line);
		});

		menu.insert_into_menu("Increase Tier (" + prize_line.Level + ")", () => { prize_line.debug_set_level(prize_line.Level + 1); });
		menu.insert_into_menu("Decrease Tier (" + prize_line.Level + ")", () => { prize_line.debug_set_level(prize_line.Level - 1); });
		open_sub_menu(menu);
	}

	private void on_specific_prize_line_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_specific_prize_line_menu);
		List<Machine> machines = MonoBehaviourSingleton<MachineManager>.Instance.Machines;
		for (int i = 0; i < machines.Count; i++)
		{
			Machine machine = machines[i];
			if (machine.Unlocked)
			{
				menu.insert_into_menu(machine.MachineType.ToString() + "...", () =>
				{
					on_specific_prize_line_machine_selected_menu(machine.MachineType);
				});
			}
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Prizes come from PrizeManager sorted by weight for this line's type; each opens the spawn
	/// and collect menu.
	/// </summary>
	private void on_specific_prize_line_menu(PrizeLine prize_line)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_specific_prize_line_menu(prize_line);
		});
		List<LootPrize> prizes = MonoBehaviourSingleton<PrizeManager>.Instance.get_current_prizes(prize_line.PrizeLineType, SortType.Weight);
		for (int i = 0; i < prizes.Count; i++)
		{
			LootPrize prize = prizes[i];
			menu.insert_into_menu(prize.DisplayName, () =>
			{
				on_world_specific_loot_menu(prize);
			});
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Active packs show the end time, the remaining time and early-end options. Otherwise the
	/// first matching reason is shown: a past IAP purchase, locked boost capsules, or the grabs
	/// still required. Start now is offered whenever the pack is inactive.
	/// </summary>
	private void on_starter_pack_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_starter_pack_menu, 1.0f);
		if (StarterPack.Instance.is_active())
		{
			DateTime end = StarterPack.Instance.End;
			menu.insert_into_menu("Ends at: " +
				end.ToShortDateString() + " " +
				end.ToLongTimeString());
			// Remaining time is the end minus NetworkTime.ProjectedDate; an end at 12:05:00 with a
			// projected now of 12:00:00 gives 300 seconds.
			TimeSpan time_remaining = end - NetworkTime.ProjectedDate;
			menu.insert_into_menu("Remaining: " + StringDefinitions.build_timer((float)time_remaining.TotalSeconds), () => { });
			menu.insert_into_menu("End in 5:00", () => { StarterPack.Instance.debug_end_early(300f); });
			menu.insert_into_menu("End in 1:00", () => { StarterPack.Instance.debug_end_early(60f); });
			menu.insert_into_menu("End now", () => { StarterPack.Instance.debug_end_early(0f); });
		}
		else
		{
			if (MonoBehaviourSingleton<ProductManager>.Instance.HasPurchasedProductIAP)
			{
				menu.insert_into_menu("Unavailable::HasPurchasedProductIAP");
			}
			else if (!MonoBehaviourSingleton<CapsuleManager>.Instance.is_unlocked(CapsuleType.Boost))
			{
				menu.insert_into_menu("Waiting for Boost Capsules to Unlock");
			}
			else
			{
				menu.insert_into_menu("Grabs Required: " + StarterPack.Instance.GrabsRequired);
			}

			menu.insert_into_menu("Start now", () => { StarterPack.Instance.debug_start_early(); });
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Read-only counters with thousands separators; only the Grabs row has an action, which opens
	/// the grab count menu.
	/// </summary>
	private void on_statistics_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_statistics_menu);
		menu.insert_into_menu("Claw Bonuses Activated: " + Statistics.NumClawBonusActivated.ToString("N0"));
		menu.insert_into_menu("Claw Bonuses Activated (Unique): " + Statistics.NumClawBonusUniqueActivated.ToString("N0"));
		menu.insert_into_menu("Claws Sold: " + Statistics.NumClawSold.ToString("N0"));
		menu.insert_into_menu("Claw Upgrades: " + Statistics.NumClawUpgrades.ToString("N0"));
		menu.insert_into_menu("Coin Collections: " + Statistics.NumCurrencyLimitedCollected.ToString("N0"));
		menu.insert_into_menu("Coins Acquired: " + Statistics.get_num_acquired(PlayerResourceType.CurrencyLimited).ToString("N0"));
		menu.insert_into_menu("Tickets Acquired: " + Statistics.get_num_acquired(PlayerResourceType.CurrencyPrimary).ToString("N0"));
		menu.insert_into_menu("Gems Acquired: " + Statistics.get_num_acquired(PlayerResourceType.CurrencyPremium).ToString("N0"));
		menu.insert_into_menu("Grabs: " + Statistics.NumGrabAttempts.ToString("N0"), on_grab_count_menu);
		menu.insert_into_menu("Loot Aquired: " + Statistics.NumLootAquired.ToString("N0"));
		menu.insert_into_menu("Capsules Aquired: " + Statistics.NumLootCapsuleAquired.ToString("N0"));
		menu.insert_into_menu("Claws Aquired: " + Statistics.NumLootCapsuleClawAquired.ToString("N0"));
		menu.insert_into_menu("Prizes Aquired: " + Statistics.NumLootPrizeAquired.ToString("N0"));
		menu.insert_into_menu("Missions Completed: " + Statistics.NumMissionsCompleted.ToString("N0"));
		menu.insert_into_menu("Prize Lines Completed: " + MonoBehaviourSingleton<PrizeLineManager>.Instance.NumPrizeLinesMaxed.ToString("N0"));
		menu.insert_into_menu("Total Boost Time: " + StringDefinitions.build_timer(Statistics.TotalBoostTime));
		menu.insert_into_menu("Total Grabs Depleted Count: " + Statistics.TotalGrabsDepletedCount.ToString("N0"));

		open_sub_menu(menu);
	}

	private void on_system_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_system_menu);
		menu.insert_into_menu("GCAutomation...", on_gc_automation_menu);
		menu.insert_into_menu("Login Rewards...", on_login_rewards_menu);
		menu.insert_into_menu("Mission...", on_mission_menu);
		menu.insert_into_menu("IAP...", on_iap_menu);
		menu.insert_into_menu("Info...", on_info_menu);
		menu.insert_into_menu("Save", () => { MonoBehaviourSingleton<Main>.Instance.debug_save(); });
		menu.insert_into_menu("Delete Data & Quit", () =>
		{
			new GameObject().AddComponent<DebugDataWipe>();
		});
		open_sub_menu(menu);
	}

	private void on_beldarex_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_beldarex_menu);
		open_sub_menu(menu);
	}

	private void on_toast_dismiss_tweens_finished_listener(ToastBase toast)
	{
		show_if_available();
	}

	/// <summary>
	/// Dismissing TutorialScreenMachine00 leaves the panel as it is; dismissing any other tutorial
	/// tries to show it.
	/// </summary>
	private void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if (!(tutorial is TutorialScreenMachine00))
		{
			show_if_available();
		}
	}

	/// <summary>
	/// The panel stays visible during TutorialScreenMachine00 and is hidden while any other
	/// tutorial shows.
	/// </summary>
	private void on_tutorial_show_listener(TutorialBase tutorial)
	{
		if (tutorial is TutorialScreenMachine00)
		{
			NGUITools.SetActive(m_panel, true);
		}
		else
		{
			NGUITools.SetActive(m_panel, false);
		}
	}

	/// <summary>
	/// Screen menus appear only while their screen is active. The popup items appear only while no
	/// screen is active, and Gem Sale also needs a running sale. Both tutorial items call the
	/// toggle twice, first with the second flag true and then false.
	/// </summary>
	private void on_ui_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_ui_menu);

		if (MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenPrizeLines>())
		{
			menu.insert_into_menu("Prize Lines ... ", on_prize_lines_menu);
		}
		if (MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenPrizeWheel>())
		{
			menu.insert_into_menu("Prize Wheel ... ", on_prize_wheel_menu);
		}
		if (!MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active())
		{
			if (IAPHelper.IsSaleActive)
			{
				menu.insert_into_menu("Gem Sale", () =>
				{
					show_popup<PopupSaleCurrencyPremium>();
				});
			}
			menu.insert_into_menu("Login Reward", () =>
			{
				show_popup<PopupLoginReward>();
			});
			menu.insert_into_menu("Level Up", () =>
			{
				show_popup<PopupLevelUp>();
			});
			menu.insert_into_menu("Machine Complete", () =>
			{
				show_popup<PopupMachineComplete>();
			});
			menu.insert_into_menu("Rate Us", () =>
			{
				show_popup<PopupRateUs>();
			});
		}
		menu.insert_into_menu("Complete All Tutorials", () => { MonoBehaviourSingleton<TutorialManager>.Instance.debug_toggle_all_tutorials(true, true); MonoBehaviourSingleton<TutorialManager>.Instance.debug_toggle_all_tutorials(true, false); });
		menu.insert_into_menu("Reset All Tutorials", () => { MonoBehaviourSingleton<TutorialManager>.Instance.debug_toggle_all_tutorials(false, true); MonoBehaviourSingleton<TutorialManager>.Instance.debug_toggle_all_tutorials(false, false); });
		menu.insert_into_menu("Change Debug Anchor", change_anchor);
		open_sub_menu(menu);
	}

	public void on_up_click()
	{
		if (m_button_up.activeSelf)
		{
			// Moves back a page, stopping at 0: index 14 gives 3, then 0.
			m_function_index = Math.Max(0, m_function_index - NUM_ITEMS);
			refresh_menu();
		}
	}

	private void on_video_ads_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_video_ads_menu);
		menu.insert_into_menu("Show Video", () =>
		{
			AdSystem.show_incentivized("default_video");
		});
		open_sub_menu(menu);
	}

	private void on_world_menu()
	{
		FunctionMenu menu = new FunctionMenu(on_world_menu);
		// Clear binds to the factory instance fetched when the menu is built.
		menu.insert_into_menu("Clear", MonoBehaviourSingleton<WorldObjectFactory>.Instance.clear_all_world_objects);
		menu.insert_into_menu("Specific...", on_specific_category_menu);
		menu.insert_into_menu("Collect...", on_collect_menu);
		menu.insert_into_menu("Spawn...", on_spawn_menu);
		open_sub_menu(menu);
	}

	/// <summary>
	/// The mystery reward list refreshes each second for its grab counter row; the other capsule
	/// types do not refresh. Capsules with Utility above 0 are listed, sorted by UniqueID, and each
	/// opens the spawn and collect menu.
	/// </summary>
	private void on_world_specific_capsules_menu<T>()
	{
		FunctionMenu menu = new FunctionMenu(on_world_specific_capsules_menu<T>, typeof(T) == typeof(LootCapsuleMysteryReward) ? 1.0f : 0.0f);
		if (typeof(T) == typeof(LootCapsuleMysteryReward))
		{
			menu.insert_into_menu("Grabs Until Queued: " + MonoBehaviourSingleton<WorldObjectFactory>.Instance.GrabsUntilCapsuleMysterReward.ToString("N0"));
		}

		List<LootCapsule> capsules = MonoBehaviourSingleton<CapsuleManager>.Instance.get_current_capsules<T>().FindAll(x => x.Utility > 0.0f);
		capsules.Sort((x, y) => x.UniqueID.CompareTo(y.UniqueID));
		for (int i = 0; i < capsules.Count; i++)
		{
			LootCapsule capsule = capsules[i];
			menu.insert_into_menu(capsule.ToString(), () =>
			{
				on_world_specific_loot_menu(capsule);
			});
		}
		open_sub_menu(menu);
	}

	/// <summary>
	/// Click repeat is on, so Spawn and Collect can be held. The count row shows how many spawned
	/// objects share this loot's UniqueID, and Collect is greyed when none do. The colour tag makes
	/// Collect a different key, so its colour only changes through a full rebuild.
	/// </summary>
	private void on_world_specific_loot_menu(LootBase loot)
	{
		FunctionMenu menu = new FunctionMenu(() =>
		{
			on_world_specific_loot_menu(loot);
		}, 0.0f, true);
		string color = MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.FirstOrDefault(x => x.LootReference.UniqueID == loot.UniqueID) != null ? string.Empty : "[333333]";

		menu.insert_into_menu(loot.DisplayName + ": " + MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.FindAll(x => x.LootReference.UniqueID == loot.UniqueID).Count.ToString("N0"));
		menu.insert_into_menu("Spawn", () => { spawn_loot(loot); });
		menu.insert_into_menu(color + "Collect", () => { collect_loot(loot); });

		open_sub_menu(menu);
	}
	#endregion

	#region AddInfoTracking
	/// <summary>
	/// The first function added shows the label. After that, a function already listed is not added
	/// again; an empty list needs no such check.
	/// </summary>
	private void add_info_tracking(Func<string> info_func)
	{
		if (m_info_functions.Count == 0)
		{
			NGUITools.SetActive(m_label_info, true);
		}
		else if (m_info_functions.Contains(info_func))
		{
			return;
		}

		m_info_functions.Add(info_func);
	}
	#endregion

	#region AddResources
	/// <summary>
	/// Every debug resource change uses the IAP source, and pending popups are shown right after
	/// the change.
	/// </summary>
	private void add_resources(PlayerResourceType type, int delta)
	{
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(type, delta, PlayerResourceSource.IAP);
		MonoBehaviourSingleton<PopupManager>.Instance.show_pending_popups();
	}
	#endregion

	#region AddXP
	/// <summary>
	/// Sets XP to a fraction of the way from this level's total requirement to the next one,
	/// rounding the step up. Example: requirements of 1000 and 1500 with 0.10 give a target of
	/// 1050; holding 1200 XP gives a delta of -150, passed to add_resources as it is. With 1.0 the
	/// target is the next level's requirement.
	/// </summary>
	private void add_xp(float percentage_of_level_progress)
	{
		int start = MonoBehaviourSingleton<Player>.Instance.get_total_xp_requirement(MonoBehaviourSingleton<Player>.Instance.Level);
		int end = MonoBehaviourSingleton<Player>.Instance.get_total_xp_requirement(MonoBehaviourSingleton<Player>.Instance.Level + 1);
		int add = start + Mathf.CeilToInt((end - start) * percentage_of_level_progress);
		int diff = add - MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.XP);
		add_resources(PlayerResourceType.XP, diff);
	}
	#endregion

	#region ChangeAnchor
	/// <summary>
	/// Moves the primary anchor to the other bottom corner and the secondary to the old primary
	/// side. It then closes and mirrors the list, repositions the info label and saves the new side
	/// for init to restore.
	/// </summary>
	private void change_anchor()
	{
		m_anchor_secondary.side = m_anchor_primary.side;
		if (m_anchor_primary.side == UIAnchor.Side.BottomLeft)
		{
			m_anchor_primary.side = UIAnchor.Side.BottomRight;
		}
		else
		{
			m_anchor_primary.side = UIAnchor.Side.BottomLeft;
		}

		m_popup_list.Close();
		m_popup_list.transform.localPosition = new Vector3(-m_popup_list.transform.localPosition.x, m_popup_list.transform.localPosition.y, 0);
		reposition_info();

		SaveSystem.set_enum(ANCHOR_SAVE_KEY, m_anchor_primary.side);
	}
	#endregion

	#region ChangePrizeWheelIndex
	/// <summary>
	/// Moves the stored index by delta through MathHelperPC2.wrap with bounds 0 and NumSlots - 1.
	/// It stores and returns the result so Spin Next and Spin Previous spin the new index.
	/// </summary>
	private int change_prize_wheel_index(int delta)
	{
		m_prize_wheel_index = MathHelperPC2.wrap(m_prize_wheel_index + delta
			, 0
			, MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenPrizeWheel>().NumSlots - 1);
		return m_prize_wheel_index;
	}
	#endregion

	#region ClearInfo
	/// <summary>
	/// Drops every info line and hides the label; an FPS counter component, if present, stays on
	/// the object.
	/// </summary>
	private void clear_info()
	{
		m_info_functions.Clear();
		NGUITools.SetActive(m_label_info, false);
	}
	#endregion

	#region ClosePopupList
	/// <summary>
	/// The hide goes through GameHelper.wait_to_call on this component instead of running at once.
	/// Right after an action, on_menu_item_selected rebuilds the menu through open_sub_menu, which
	/// shows the list again.
	/// </summary>
	private void close_popup_list()
	{
		GameHelper.wait_to_call(this, () =>
		{
			NGUITools.SetActive(m_button_up, false);
			NGUITools.SetActive(m_button_down, false);
			m_popup_list.Close();
		});
	}
	#endregion

	#region CollectLoot
	private void collect_loot(LootBase loot)
	{
		update_specific_loot_text(loot);
	}
	#endregion

	#region CreateMainMenu
	/// <summary>
	/// Root menu, and the bottom of the stack where Go Back stops. World is offered only while no
	/// screen is active.
	/// </summary>
	private void create_main_menu()
	{
		FunctionMenu menu = new FunctionMenu(create_main_menu);
		if (!MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active())
		{
			menu.insert_into_menu("World...", on_world_menu);
		}
		menu.insert_into_menu("Claw...", on_claw_menu);
		menu.insert_into_menu("Boosts...", on_boosts_menu);
		menu.insert_into_menu("Powers...", on_powers_menu);
		menu.insert_into_menu("PrizeLines...", on_prize_line_menu);
		menu.insert_into_menu("Resource...", on_resource_menu);
		menu.insert_into_menu("UI...", on_ui_menu);
		menu.insert_into_menu("Statistics...", on_statistics_menu);
		menu.insert_into_menu("Plugins...", on_plugins_menu);
		menu.insert_into_menu("System...", on_system_menu);
		open_sub_menu(menu);
	}
	#endregion

	#region GoBackAMenu
	/// <summary>
	/// Returns to the first page, pops the top level and reopens the one below without pushing it
	/// again. The reopened instance is the one stored when that level was first opened, and it is
	/// rebuilt on the next refresh. With one level left, the list is only closed.
	/// </summary>
	private void go_back_a_menu()
	{
		m_function_index = 0;
		if (m_menu_stack.Count > 1)
		{
			m_menu_stack.Pop();
			open_sub_menu(m_menu_stack.Peek(), false);
		}
		else
		{
			m_popup_list.Close();
		}
	}
	#endregion

	#region LogAllVariablesAsJson
	private void log_all_variables_as_json(int char_limit)
	{
	}
	#endregion

	#region OpenSubMenu
	/// <summary>
	/// Closes the list, pushes the menu unless the top has the same Name, makes it current, then
	/// shows the list and places the paging buttons from its labels.
	/// </summary>
	private void open_sub_menu(FunctionMenu menu, bool add_to_stack = true)
	{
		m_popup_list.Close();
		// The same Name as the top means a rebuild of the shown menu; it replaces the menu on
		// screen but not on the stack.
		if (m_menu_stack.Count > 0 && m_menu_stack.Peek().Name == menu.Name)
		{
			add_to_stack = false;
		}
		if (add_to_stack)
		{
			m_menu_stack.Push(menu);
		}
		set_current_menu(menu);
		// Runs after set_current_menu so the list shows this page; refresh_buttons then reads
		// label positions from it.
		m_popup_list.OnClick();
		refresh_buttons();

		// Add the repeater component
		if (menu.CanClickRepeat && m_popup_list.DropDownList != null)
		{
			// One repeater per child of the drop-down, that is, per shown row, set to ON_PRESS
			// with the configured rate and delay.
			foreach (Transform t in m_popup_list.DropDownList.transform)
			{
				OnClickRepeater repeater = t.gameObject.AddComponent<OnClickRepeater>();
				repeater.Message = OnClickRepeater.ON_PRESS;
				repeater.ClickRate = m_repeater_click_rate;
				repeater.Delay = m_repeater_delay;
			}
		}
	}
	#endregion

	#region SetCurrentMenu
	// The list shows one page of NUM_ITEMS entries from m_function_index, below the way back.
	private void set_current_menu(FunctionMenu menu)
	{
		// The back entry is added only when below the root level; insert_into_menu ignores it if
		// it is already there.
		m_current_menu = menu;
		if (m_menu_stack.Count > 1)
		{
			menu.insert_into_menu(BACK_SELECTION, go_back_a_menu);
		}
		// The page is cut from the other keys, so the back entry never takes a page slot. With 25
		// other keys at index 11, keys 11 to 21 show after it.
		m_popup_list.items = menu.FunctionDictionary.Keys.Where(x => x != BACK_SELECTION).Skip(m_function_index).Take(NUM_ITEMS).ToList();
		if (menu.FunctionDictionary.ContainsKey(BACK_SELECTION))
		{
			m_popup_list.items.Insert(0, BACK_SELECTION);
		}
	}
	#endregion

	#region Refresh
	/// <summary>
	/// The skip button shows until TutorialScreenMachine00 is complete. With the list closed both
	/// paging buttons hide. With it open, up shows past the first page and down shows while keys
	/// remain past this page, counting the back entry.
	/// </summary>
	private void refresh_buttons()
	{
		NGUITools.SetActive(m_button_skip, !MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialScreenMachine00>());
		if (!m_popup_list.isOpen)
		{
			NGUITools.SetActive(m_button_up, false);
			NGUITools.SetActive(m_button_down, false);
		}
		else
		{

			NGUITools.SetActive(m_button_up, m_function_index > 0);
			NGUITools.SetActive(m_button_down, m_current_menu.FunctionDictionary.Keys.Count > m_function_index + NUM_ITEMS);

			// On the left layout the offset is the list background width minus the padding, which
			// puts the buttons at the list's right edge; on the right layout only the padding
			// moves them.
			Vector3 offset = new Vector3((m_anchor_primary.side == UIAnchor.Side.BottomLeft ? m_popup_list.get_background_width() : 0.0f) - BUTTON_PADDING, 0.0f, 0.0f);
			// The buttons line up with the first and last label rows of the shown list.
			m_button_up.transform.position = m_popup_list.get_label_position(0);
			m_button_down.transform.position = m_popup_list.get_label_position(m_popup_list.items.Count - 1);
			m_button_up.transform.localPosition += offset;
			m_button_down.transform.localPosition += offset;

			UIWidget.Pivot sprite_pivot = m_anchor_primary.side == UIAnchor.Side.BottomLeft ? UIWidget.Pivot.TopLeft : UIWidget.Pivot.TopRight;
			m_button_down.GetComponent<UISprite>().pivot = sprite_pivot;
			m_button_up.GetComponent<UISprite>().pivot = sprite_pivot;
		}
	}

	/// <summary>
	/// Calls the current menu's Populate, which builds a new instance and reopens it through
	/// open_sub_menu. The time is recorded for the auto refresh check in Update.
	/// </summary>
	private void refresh_menu()
	{
		if (m_current_menu != null)
		{
			m_current_menu.Populate();
			m_last_refresh_time = Time.time;
		}
	}
	#endregion

	#region RemoveInfoTracking
	/// <summary>
	/// Hides the label once the last line is gone; removing a function that is not listed changes
	/// nothing else.
	/// </summary>
	private void remove_info_tracking(Func<string> info_func)
	{
		m_info_functions.Remove(info_func);
		if (m_info_functions.Count == 0)
		{
			NGUITools.SetActive(m_label_info, false);
		}
	}
	#endregion

	#region Reposition
	/// <summary>
	/// On the right layout the label shifts left by the background's width plus its x offset so
	/// that it ends at the anchor; on the left it sits at 0. Example: a width of 200 and an offset
	/// of 10 give x = -210.
	/// </summary>
	private void reposition_info()
	{
		m_label_info.transform.localPosition = new Vector3(m_anchor_secondary.side == UIAnchor.Side.BottomRight ? -m_background_info.width - m_background_info.transform.localPosition.x : 0.0f, 0.0f, 0.0f);
	}
	#endregion

	#region SetPlayerLevel
	/// <summary>
	/// Closes the list, resets the page and adds the difference between the level's total XP
	/// requirement and current XP. The difference is negative when the chosen level's total is
	/// below current XP.
	/// </summary>
	private void set_player_level(int level)
	{
		close_popup_list();
		m_function_index = 0;
		int diff = MonoBehaviourSingleton<Player>.Instance.get_total_xp_requirement(level) - MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.XP);
		add_resources(PlayerResourceType.XP, diff);
	}
	#endregion

	#region ShowIfAvailable
	/// <summary>
	/// Updates the buttons, then shows the panel only while no tutorial is active and
	/// TutorialToastPrizeLine01 is complete, rebuilding the list if it is open.
	/// </summary>
	private void show_if_available()
	{
		refresh_buttons();
		if (!MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active() && MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialToastPrizeLine01>())
		{
			NGUITools.SetActive(m_panel, true);
			if (m_popup_list.isOpen)
			{
				refresh_menu();
			}
		}
	}
	#endregion

	#region ShowPopup
	/// <summary>
	/// Shows the popup that PopupManager returns for T and closes the list; a null result does
	/// nothing.
	/// </summary>
	private void show_popup<T>() where T : PopupBase
	{
		PopupBase popup = MonoBehaviourSingleton<PopupManager>.Instance.get<T>();
		if (popup != null)
		{
			popup.show();
			close_popup_list();
		}
	}
	#endregion

	#region SpawnLoot
	/// <summary>
	/// Spawns one copy and updates the loot's count row.
	/// </summary>
	private void spawn_loot(LootBase loot)
	{
		MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(loot, SpawnSource.Normal);
		update_specific_loot_text(loot);
	}
	#endregion

	#region StartMission
	/// <summary>
	/// Replaces the slot's mission with one built from the chosen generators, with the reward
	/// generated at 1.0. It is tagged with the repeatable generator's ID, so the slot menu reads it
	/// as repeatable. Then it backs out menu_step_outs levels.
	/// </summary>
	private void start_mission(MissionSlot slot, ObjectiveGeneratorBase objective_generator, RewardGeneratorBase reward_generator, int menu_step_outs)
	{
		slot.Mission = new Mission(objective_generator.generate(), reward_generator.generate(1.0f), MonoBehaviourSingleton<MissionManager>.Instance.RepeatableMissionGenerator.UniqueGeneratorID, new MissionAssistance(new MissionAssistanceData()));
		for (int i = 0; i < menu_step_outs; i++)
		{
			go_back_a_menu();
		}
	}
	#endregion

	#region ToggleInfo
	/// <summary>
	/// Toggles by membership: a listed function is removed and an unlisted one is added. The other
	/// single-line toggles below work the same way.
	/// </summary>
	private void toggle_date_time_info()
	{
		if (m_info_functions.Contains(get_date_time_info))
		{
			remove_info_tracking(get_date_time_info);
		}
		else
		{
			add_info_tracking(get_date_time_info);
		}
	}

	/// <summary>
	/// Keyed on whether the counter exists, not on the info list. It either adds the component and
	/// its three lines, or removes the lines and destroys the component. After Clear Info the
	/// counter remains, so the next toggle takes the destroy branch.
	/// </summary>
	private void toggle_fps_info()
	{
		// Create / Destroy FPS Watcher
		if (m_fps_counter == null)
		{
			m_fps_counter = gameObject.AddComponent<FPSCounter>();
			add_info_tracking(get_fps_info);
			add_info_tracking(get_average_fps_info);
			add_info_tracking(get_lowest_fps_info);
		}
		else
		{
			remove_info_tracking(get_fps_info);
			remove_info_tracking(get_average_fps_info);
			remove_info_tracking(get_lowest_fps_info);
			Destroy(m_fps_counter);
		}
	}

	/// <summary>
	/// On a resize, turning the object off and on again reruns its disable and enable handling; an
	/// open list is then rebuilt.
	/// </summary>
	private void toggle_game_object()
	{
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
			gameObject.SetActive(true);
			if (m_popup_list.isOpen)
			{
				refresh_menu();
			}
		}
	}

	private void toggle_grab_attempts_info()
	{
		if (m_info_functions.Contains(get_grab_attempts_info))
		{
			remove_info_tracking(get_grab_attempts_info);
		}
		else
		{
			add_info_tracking(get_grab_attempts_info);
		}
	}

	private void toggle_grab_fail_rate_info()
	{
		if (m_info_functions.Contains(get_grab_fail_rate_info))
		{
			remove_info_tracking(get_grab_fail_rate_info);
		}
		else
		{
			add_info_tracking(get_grab_fail_rate_info);
		}
	}

	/// <summary>
	/// The placement and status lines move together, but membership is checked on the placement
	/// line only.
	/// </summary>
	private void toggle_interstitial_info()
	{
		if (m_info_functions.Contains(get_interstitial_placement_info))
		{
			remove_info_tracking(get_interstitial_placement_info);
			remove_info_tracking(get_interstitial_status_info);
		}
		else
		{
			add_info_tracking(get_interstitial_placement_info);
			add_info_tracking(get_interstitial_status_info);
		}
	}

	private void toggle_item_count_info()
	{
		if (m_info_functions.Contains(get_item_count_info))
		{
			remove_info_tracking(get_item_count_info);
		}
		else
		{
			add_info_tracking(get_item_count_info);
		}
	}
	#endregion

	#region UpdateSpecificLootText
	/// <summary>
	/// Counts spawned objects that share the loot's UniqueID.
	/// </summary>
	private void update_specific_loot_text(LootBase loot)
	{
		int spawn_count = MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.FindAll(x => x.LootReference.UniqueID == loot.UniqueID).Count;
		if (spawn_count <= 1)
		{
			// Required to enable / disable collect button
			refresh_menu();
		}
		else
		{
			// From two copies up the Collect colour cannot change, so only the count label is
			// rewritten and the list stays open. The label is the first drop-down label whose text
			// contains the display name.
			UILabel label = Array.Find(m_popup_list.DropDownList.GetComponentsInChildren<UILabel>(), x => x.text.Contains(loot.DisplayName));
			if (label != null)
			{
				label.text = loot.DisplayName + ": " + spawn_count.ToString("N0");
			}
		}
	}
	#endregion
	#region Debug_Information

	#region GetAverageFPSInfo
	private string get_average_fps_info()
	{
		// Two decimals, so 59.8734 shows as '59.87'. The FPS getters read m_fps_counter and are
		// listed only while it exists.
		return "Avg: " + m_fps_counter.AverageFPS.ToString("f2");
	}
	#endregion

	#region GetDateTimeInfo
	private string get_date_time_info()
	{
		return string.Format("Last Confirmed Date:\n{0} {1}", NetworkTime.ProjectedDate.ToShortDateString(), NetworkTime.ProjectedDate.ToLongTimeString());
	}
	#endregion

	#region GetFPSInfo
	private string get_fps_info()
	{
		return "Fps: " + m_fps_counter.FPS.ToString("f2");
	}
	#endregion

	#region GetGrabAttemptsInfo
	private string get_grab_attempts_info()
	{
		return "Grab Attempts: " + Statistics.NumGrabAttempts;
	}
	#endregion

	#region GetGrabFailRateInfo
	private string get_grab_fail_rate_info()
	{
		// Shows 'No Claw' while ClawManager.Current is null.
		if (ClawManager.Current == null)
		{
			return "No Claw";
		}
		else
		{
			return "Grab Fail Rate: " + ClawManager.Current.GrabFailRate;
		}
	}
	#endregion

	#region GetInterstitialPlacementInfo
	private string get_interstitial_placement_info()
	{
		return "Last Placement: " + MonoBehaviourSingleton<AdManager>.Instance.LastPlacementName;
	}
	#endregion

	#region GetInterstitialStatusInfo
	private string get_interstitial_status_info()
	{
		return "Last Status: " + MonoBehaviourSingleton<AdManager>.Instance.LastStatus;
	}
	#endregion

	#region GetItemCountInfo
	private string get_item_count_info()
	{
		return "Items: " + MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.Count;
	}
	#endregion

	#region GetLowestFPSInfo
	private string get_lowest_fps_info()
	{
		// float.MaxValue is read as no lowest value measured yet.
		if (m_fps_counter.LowestFPS == float.MaxValue)
		{
			return "Low: Waiting";
		}
		else
		{
			return "Low: " + m_fps_counter.LowestFPS.ToString("f2");
		}
	}
	#endregion
	#endregion
}
