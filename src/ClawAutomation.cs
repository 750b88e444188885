/*
 * Plays the claw machine automatically once start() is called. It subscribes to claw, rope,
 * collection, popup, tutorial and quit events and also runs a polling loop; both lead into
 * select_next_object_coroutine. That coroutine picks a target world object and then either centers
 * the rope on it or, in portal mode, moves the object onto the grip detector and charges the grab
 * cost. The target comes from one of three strategies held in two flags: min-max, prizes, or
 * random when both are off. stop() removes every handler that start() added and restores joystick
 * input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClawAutomation : MonoBehaviourSingleton<ClawAutomation>
{
    // PUBLIC MEMBERS

	public bool Active { get; private set; }
	/// <summary>
	/// Setting either strategy flag sets the other to the opposite value, so these setters never
	/// leave both true, and setting one to false turns the other on.
	/// </summary>
	public bool AIMinMax { get { return m_ai_min_max; } set { m_ai_min_max = value; m_ai_prizes = !value; } }
	public bool AIPrizes { get { return m_ai_prizes; } set { m_ai_prizes = value; m_ai_min_max = !value; } }
	/// <summary>
	/// The assigned value is ignored: any assignment, even false, clears both flags and so selects
	/// the random strategy.
	/// </summary>
	public bool AIRandom { get { return !m_ai_min_max && !m_ai_prizes; } set { m_ai_min_max = false; m_ai_prizes = false; } }
	public bool DismissUI { get; set; }
	public bool Guarantee { get; set; }
	public bool PortalMode { get; set; }
	public bool RefillOnEmpty { get; set; }

    /// <summary>
    /// Seconds between checks in resolve_coroutine.
    /// </summary>
    private const float POLL_RATE = 0.2f;
    /// <summary>
    /// m_consecutive_fails counts grip failures and resets on a collection or on start. Once it
    /// reaches this value, select_min_max starts from a random object.
    /// </summary>
    private const int MIN_MAX_FAIL_LIMIT = 3;
    /// <summary>
    /// Seconds that m_selecting stays set after a non-portal selection, so event-driven selection
    /// requests in that window are dropped.
    /// </summary>
    private const float SELECT_DELAY = 0.2f;

    [Range(0.1f, 10.0f), SerializeField] private float m_delay_popup_dismiss;
    [Range(0.1f, 10.0f), SerializeField] private float m_delay_screen_dismiss;
    [Range(0.1f, 10.0f), SerializeField] private float m_delay_tutorial_dismiss;
    /// <summary>
    /// Fraction of CollectAmount below which min-max goes for resource capsules.
    /// </summary>
    [Range(0.01f, 1.0f), SerializeField] private float m_currency_limited_percent_check;

	/// <summary>
	/// The object chosen last. Most selection steps reject a candidate equal to it so the same
	/// object is not picked twice in a row.
	/// </summary>
	private WorldObject m_target;
	/// <summary>
	/// Set while select_next_object_coroutine is running, so only one selection is in progress at a
	/// time.
	/// </summary>
	private bool m_selecting;
	private int m_consecutive_fails = 0;
    private bool m_ai_prizes;
    private bool m_ai_min_max;

    // MONOBEHAVIOUR METHODS

    private void Awake()
    {
		MonoBehaviourSingleton<ClawAutomation>.Instance = this;
	}

    private void on_application_quit_listener()
    {
        stop();
    }

	private void on_claw_state_change_listener(ClawState state)
	{
		// Every claw state change requests a selection, but select_next_object ignores it unless
		// the rope is on the floor and the claw is idle.
		StartCoroutine(select_next_object_coroutine());
	}

	private void on_grip_failed_listener(WorldObject world_object)
	{
		m_consecutive_fails++;
	}

    private void on_popup_show_listener(PopupBase popup)
    {
        StartCoroutine(ui_dismiss_coroutine(popup, m_delay_popup_dismiss));
    }

    private void on_rope_center_on_object_listener()
	{
		// Runs once the rope has centered on the target. It grabs if the player can pay. Otherwise
		// it tops up the limited currency by CollectAmount when RefillOnEmpty is set, or else
		// stops automation.
		if(MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(MachineManager.CurrentMachine.GrabAttemptCost))
        {
            UIManager.HUDBottom.on_grab_click();
        }
        else if(RefillOnEmpty)
        {
            PlayerResourceCurrencyLimited.Instance.change_amount(PlayerResourceCurrencyLimited.Instance.CollectAmount, PlayerResourceSource.PlayerActivatedRegen);
            UIManager.HUDBottom.on_grab_click();
        }
        else
        {
            stop();
        }
	}

    private void on_rope_state_change_listener(RopeState state)
	{
		StartCoroutine(select_next_object_coroutine());
	}

    private void on_tutorial_show_listener(TutorialBase tutorial)
    {
        StartCoroutine(ui_dismiss_coroutine(tutorial, m_delay_tutorial_dismiss));

        // Each of the four tutorials is paired with its screen so both get dismissed. Any other
        // tutorial leaves screen null, and ui_dismiss_coroutine skips a null UI.
        ScreenBase screen = null;
        if(tutorial is TutorialScreenClaws01)
        {
            screen = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenClaws>();
        }
        else if(tutorial is TutorialScreenMachine01)
        {
            screen = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>();
        }
        else if(tutorial is TutorialScreenPrizeLines01)
        {
            screen = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenPrizeLines>();
        }
        else if(tutorial is TutorialScreenPrizeWheel01)
        {
            screen = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenPrizeWheel>();
        }

        // The screen waits for the tutorial delay plus its own delay, so it closes after the
        // tutorial.
        StartCoroutine(ui_dismiss_coroutine(screen, m_delay_tutorial_dismiss + m_delay_screen_dismiss));
    }

	private void on_world_object_collected_listener(WorldObject world_object)
	{
		m_consecutive_fails = 0;
		StartCoroutine(select_next_object_coroutine());
	}

    /// <summary>
    /// Portal-mode grab, which only runs when the grab button is available, the world is not paused
    /// and a target exists. Payment works as in the rope listener (refill or stop). The target is
    /// then placed at the grip detector, and after the end of the frame the grab cost is deducted
    /// directly.
    /// </summary>
    private IEnumerator portal_coroutine()
    {
        if(UIManager.HUDBottom.IsButtonGrabAvailable && !Main.IsWorldPaused && (m_target != null))
        {
            if(!MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(MachineManager.CurrentMachine.GrabAttemptCost))
            {
                if(RefillOnEmpty)
                {
                    PlayerResourceCurrencyLimited.Instance.change_amount(PlayerResourceCurrencyLimited.Instance.CollectAmount, PlayerResourceSource.PlayerActivatedRegen);
                }
                else
                {
                    stop();
                    yield break;
                }
            }

            m_target.Position = ClawManager.Current.GripDetector.transform.position;
            yield return new WaitForEndOfFrame();
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(MachineManager.CurrentMachine.GrabAttemptCost, PlayerResourceSource.Grab);
        }
    }

	/// <summary>
	/// Backup loop for when no event arrives. Every POLL_RATE seconds, if no screen, popup or
	/// tutorial is showing, it runs a selection and waits for it to finish. It exits after stop()
	/// clears Active.
	/// </summary>
	private IEnumerator resolve_coroutine()
	{
		while(Active)
		{
			yield return new WaitForSeconds(POLL_RATE);
            if(!MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active() && !MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() && !MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active())
            {
				yield return StartCoroutine(select_next_object_coroutine());
	        }
		}
		yield return null;
	}

	/// <summary>
	/// Tries candidate groups in a fixed priority and moves on while the result is null or equals
	/// m_target. The order is: a random object after a failure streak, the nearest boost capsule,
	/// claw capsule, mission target, resource capsule while any boost is active, epic-or-higher
	/// prize, resource capsule when currency is low, and rare-or-higher prize.
	/// </summary>
	private WorldObject select_min_max()
	{
        List<WorldObject> capsules_boost = MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.FindAll(x => x.LootReference is LootCapsuleBoost);
        List<WorldObject> capsules_resource = MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.FindAll(x => x.LootReference is LootCapsuleResource);
        List<WorldObject> capsules_claw = MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.FindAll(x => x.LootReference is LootCapsuleClaw);
        List<WorldObject> prizes = MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.FindAll(x => x.LootReference is LootPrize);

        WorldObject closest = null;

		// try one at random after too many consecutive fails
		if(m_consecutive_fails >= MIN_MAX_FAIL_LIMIT)
		{
			// This random pick may be m_target, in which case the next check moves on to boost
			// capsules.
			closest = GameHelper.get_random_entry(MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects);
		}

		// try closest boost capsule
		if(closest == null || closest == m_target)
		{
			closest = MonoBehaviourSingleton<Rope>.Instance.calculate_closest(capsules_boost);
		}

		// try closest claw capsule
		if(closest == null || closest == m_target)
		{
            closest = MonoBehaviourSingleton<Rope>.Instance.calculate_closest(capsules_claw);
		}

		// try mission
		if(closest == null || closest == m_target)
		{
			closest = select_mission_object();
		}

		if(closest == null || closest == m_target)
		{
			// try closest resource capsule if boosts are still active
			if(MonoBehaviourSingleton<BoostManager>.Instance.get_active_boosts().Count > 0)
			{
				closest = MonoBehaviourSingleton<Rope>.Instance.calculate_closest(capsules_resource);
			}
		}

		// try closest epic/legendary directly
		if(closest == null || closest == m_target)
		{
            // Rarity is compared by its integer value, so any rarity whose value is at least
            // Epic's qualifies.
            List<WorldObject> prizes_epic_and_higher = prizes.FindAll(x => (int)(x.LootReference as LootPrize).Rarity >= (int)PrizeRarity.Epic);
            closest = MonoBehaviourSingleton<Rope>.Instance.calculate_closest(prizes_epic_and_higher);
		}

		// try closest resource capsule if currency is at or below the checked portion of the collect amount
		if(closest == null || closest == m_target)
		{
			// For example, with CollectAmount 20 and a check value of 0.25, resource capsules are
			// tried when the amount is 5 or less.
			if(PlayerResourceCurrencyLimited.Instance.Amount <= (PlayerResourceCurrencyLimited.Instance.CollectAmount * m_currency_limited_percent_check))
			{
				closest = MonoBehaviourSingleton<Rope>.Instance.calculate_closest(capsules_resource);
			}
		}

		// try closest rare/epic/legendary directly
		if(closest == null || closest == m_target)
		{
            List<WorldObject> prizes_rare_and_higher = prizes.FindAll(x => (int)(x.LootReference as LootPrize).Rarity >= (int)PrizeRarity.Rare);
            closest = MonoBehaviourSingleton<Rope>.Instance.calculate_closest(prizes_rare_and_higher);
		}

		// just pick closest to be safe
		if(closest != null && closest != m_target)
		{
			return closest;
		}

        // This final step does not exclude m_target, so it can return the same object again.
        return MonoBehaviourSingleton<Rope>.Instance.calculate_closest(MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects);
	}

	/// <summary>
	/// Looks only at the first slot whose mission is unfinished (Progress not 1) and has an
	/// ILootObjective. It returns the nearest spawned object that objective targets, which may be
	/// null; later slots are not tried, and null is returned when no such slot exists.
	/// </summary>
	private WorldObject select_mission_object()
	{
		foreach(MissionSlot mission_slot in MonoBehaviourSingleton<MissionManager>.Instance.Slots)
		{
			if(mission_slot.Mission != null && mission_slot.Mission.Objective.Progress != 1.0f)
			{
				ILootObjective loot_objective = mission_slot.Mission.Objective as ILootObjective;
				if(loot_objective != null)
				{
					return MonoBehaviourSingleton<Rope>.Instance.calculate_closest(MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.FindAll(x => loot_objective.is_target(x.LootReference)));
				}
			}
		}

		return null;
	}

	private void select_next_object()
	{
        // Selection only happens with the rope on the floor and the claw idle, so calls triggered
        // in any other state do nothing.
        if(MonoBehaviourSingleton<Rope>.Instance.State != RopeState.Floor || ClawManager.Current.State != ClawState.Idle)
        {
            return;
        }

		WorldObject closest = null;
        // With both flags off (AIRandom), neither selector runs and the random fallback below
        // makes the choice.
        if(m_ai_min_max)
		{
			closest = select_min_max();
		}
        else if(m_ai_prizes)
        {
            closest = select_prize();
        }

		// just to be safe
		if(closest == null || closest == m_target)
		{
			// This random pick is not checked against m_target.
			closest = GameHelper.get_random_entry(MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects);
		}

		m_target = closest;
        // In portal mode the rope is not moved, because portal_coroutine brings the object to the
        // claw instead. Guarantee only applies outside portal mode.
        if(!PortalMode)
        {
			MonoBehaviourSingleton<Rope>.Instance.center_on_object(m_target);
			if(Guarantee)
			{
				ClawManager.Current.guarantee_next_grip(m_target);
			}
       	}
	}

	/// <summary>
	/// Runs one selection at the end of the frame. m_selecting is then held for SELECT_DELAY, or in
	/// portal mode until portal_coroutine finishes; calls arriving meanwhile exit without
	/// selecting.
	/// </summary>
	private IEnumerator select_next_object_coroutine()
	{
		if(!m_selecting)
		{
			m_selecting = true;
			yield return new WaitForEndOfFrame();
	        select_next_object();

            if(!PortalMode)
            {
				yield return new WaitForSeconds(SELECT_DELAY);
				m_selecting = false;
            }
            else
            {
                yield return StartCoroutine(portal_coroutine());
                m_selecting = false;
            }
		}
	}

	/// <summary>
	/// Returns the nearest epic-or-higher prize unless it is null or m_target. Otherwise it returns
	/// the nearest rare-or-higher prize, which is not checked against m_target and may be null.
	/// </summary>
	private WorldObject select_prize()
	{
		// get prizes
        List<WorldObject> prizes = MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.FindAll(x => x.LootReference is LootPrize);

		// try epic and higher first
        List<WorldObject> prizes_epic_and_higher = prizes.FindAll(x => (int)(x.LootReference as LootPrize).Rarity >= (int)PrizeRarity.Epic);
		WorldObject closest = MonoBehaviourSingleton<Rope>.Instance.calculate_closest(prizes_epic_and_higher);
		if(closest != null && closest != m_target)
		{
			return closest;
		}
		else
		{
			// else fall back to rare and higher
            List<WorldObject> prizes_rare_and_higher = prizes.FindAll(x => (int)(x.LootReference as LootPrize).Rarity >= (int)PrizeRarity.Rare);
			closest = MonoBehaviourSingleton<Rope>.Instance.calculate_closest(prizes_rare_and_higher);
		}

		return closest;
	}

    // PUBLIC METHODS

	public void start()
	{
		// Calls made while already active are ignored, so the handlers are never added twice.
		if(!Active)
		{
			Active = true;
			m_consecutive_fails = 0;
			LevelStats.init();
            // Passes this as the owner of the input lock, which enable_input releases in stop().
            Joystick.disable_input(this);
			ClawLogic.on_claw_state_change_event += on_claw_state_change_listener;
			ClawLogic.on_grip_failed_event += on_grip_failed_listener;
			Rope.on_rope_center_on_object_event += on_rope_center_on_object_listener;
			Rope.on_rope_state_change_event += on_rope_state_change_listener;
			WorldObjectFactory.on_world_object_collected_event += on_world_object_collected_listener;
            PopupBase.on_popup_show_event += on_popup_show_listener;
            TutorialBase.on_tutorial_show_event += on_tutorial_show_listener;
            SessionManager.OnApplicationQuitEvent += on_application_quit_listener;
			StartCoroutine(resolve_coroutine());
		}
	}

	/// <summary>
	/// Has no Active guard, so calling it while inactive still saves stats and re-enables input.
	/// Removing a handler that is not subscribed leaves a C# event unchanged.
	/// </summary>
	public void stop()
	{
        Active = false;
        // Guarantee is cleared on every stop, so it must be set again after the next start.
        Guarantee = false;
		LevelStats.save();
        Joystick.enable_input(this);
		ClawLogic.on_claw_state_change_event -= on_claw_state_change_listener;
		ClawLogic.on_grip_failed_event -= on_grip_failed_listener;
		Rope.on_rope_center_on_object_event -= on_rope_center_on_object_listener;
		Rope.on_rope_state_change_event -= on_rope_state_change_listener;
		WorldObjectFactory.on_world_object_collected_event -= on_world_object_collected_listener;
        PopupBase.on_popup_show_event -= on_popup_show_listener;
        TutorialBase.on_tutorial_show_event -= on_tutorial_show_listener;
        SessionManager.OnApplicationQuitEvent -= on_application_quit_listener;
	}

    /// <summary>
    /// Does nothing if ui is null or DismissUI is off; DismissUI is checked only at the start.
    /// Otherwise it waits the delay, then waits frame by frame while the UI has input disabled, and
    /// then dismisses it.
    /// </summary>
    private IEnumerator ui_dismiss_coroutine(UIBase ui, float delay)
    {
        if(ui != null && DismissUI)
        {
            yield return new WaitForSeconds(delay);
            while(ui.InputDisabled)
            {
                yield return new WaitForEndOfFrame();
            }
            ui.dismiss();
        }
        yield return null;
    }
}
