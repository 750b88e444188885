/*
 * on_setup turns the five configured rewards into slots, and it must run before load or
 * on_login_listener, since both index LoginRewardSlots. Each slot's completion flag and the last
 * check-in date are written to SaveSystem under their own keys. At login, once a network date is
 * set, a check-in date later than the saved one completes the slot after the last completed one,
 * activates its reward and raises on_login_reward_event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Gives one reward a day, in a row of slots: a login on the next check-in date takes the next slot,
// a missed day starts the row again.
public class LoginRewardManager : MonoBehaviourSingletonVersioned<LoginRewardManager>
{
	private const string LAST_CHECK_IN_DATE_SAVE_KEY = "LoginRewardManager::LastCheckInDate";

	public static event Action<LoginRewardSlot> on_login_reward_event;

	[SerializeField] private PlayerResourceChangeData[] m_rewards =
	{
		new PlayerResourceChangeData(PlayerResourceType.CurrencyLimited, 100),
		new PlayerResourceChangeData(PlayerResourceType.CurrencyLimited, 200),
		new PlayerResourceChangeData(PlayerResourceType.CurrencyLimited, 300),
		new PlayerResourceChangeData(PlayerResourceType.CurrencyLimited, 400),
		new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, 5),
	};

	protected override string SystemSaveKey
	{
		get { return "LoginRewardManager"; }
	}

	public override int SystemVersion
	{
		get { return 1; }
	}

	public List<LoginRewardSlot> LoginRewardSlots { get; private set; }

	public DateTime LastCheckInDate
	{
		get { return SaveSystem.get_date(LAST_CHECK_IN_DATE_SAVE_KEY, default(DateTime)); }
		private set { SaveSystem.set_date(LAST_CHECK_IN_DATE_SAVE_KEY, value); }
	}

	/// <summary>
	/// default(DateTime) is the value LastCheckInDate returns when no check-in has ever been saved.
	/// </summary>
	public bool IsWaitingForFirstLoginReward
	{
		get { return LastCheckInDate == default(DateTime); }
	}

	private void Awake()
	{
		Instance = this;
	}

	private static string get_slot_save_key(int index)
	{
		// For index 2 the key is "LoginRewardManager::Slot[2]::IsComplete".
		return "LoginRewardManager::Slot[" + index + "]::IsComplete";
	}

	public override void load()
	{
		base.load();
		// Only slots already built are restored, so a saved flag beyond the current reward count
		// is ignored.
		for (int i = 0; i < LoginRewardSlots.Count; i++)
			LoginRewardSlots[i].IsComplete = SaveSystem.get_bool(get_slot_save_key(i), false);
	}

	public void on_login_listener()
	{
		if (!NetworkTime.IsLoginDateSet || LoginRewardSlots.Count == 0)
			return;

		DateTime check_in_date = GameHelperPC2.convert_to_check_in_date(NetworkTime.ProjectedDate);
		DateTime last_check_in_date = LastCheckInDate;
		// A second login on the same or an earlier check-in date grants nothing.
		if (check_in_date <= last_check_in_date)
			return;

		int next_index = LoginRewardSlots.FindLastIndex(x => x.IsComplete) + 1;
		// Worked case: the last check-in was Monday and slots 0 and 1 are complete. A Tuesday
		// login takes slot 2. A Thursday login is more than a day later, so the row resets and
		// slot 0 is taken. After slot 4, next_index is 5, which is at least the count of 5, so the
		// row also resets.
		if (last_check_in_date == default(DateTime) || check_in_date > last_check_in_date.AddDays(1.0) || next_index >= LoginRewardSlots.Count)
		{
			reset_slots();
			next_index = 0;
		}

		// The date and slot state are saved before the reward activates.
		LastCheckInDate = check_in_date;
		LoginRewardSlot slot = LoginRewardSlots[next_index];
		slot.IsComplete = true;
		save_slots();
		slot.Reward.activate();

		if (on_login_reward_event != null)
			on_login_reward_event(slot);
	}

	public void on_setup()
	{
		LoginRewardSlots = new List<LoginRewardSlot>();
		foreach (PlayerResourceChangeData reward in m_rewards)
			LoginRewardSlots.Add(new LoginRewardSlot(new RewardResource("LoginReward", PlayerResourceSource.Login, reward)));
	}

	// Clears the row once its last reward has been shown.
	public void reset_slots()
	{
		// Only the flags are cleared; LastCheckInDate keeps its value.
		LoginRewardSlots.ForEach(x => x.IsComplete = false);
		save_slots();
	}

	public override void save()
	{
		base.save();
		save_slots();
	}

	// Slot states are written at once, like the check-in date, so that a reload keeps them.
	private void save_slots()
	{
		for (int i = 0; i < LoginRewardSlots.Count; i++)
			SaveSystem.set_bool(get_slot_save_key(i), LoginRewardSlots[i].IsComplete);
	}
}
