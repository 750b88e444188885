/*
 * Runs the daily login reward popup, which shows one reward icon per LoginRewardManager slot and a
 * completion badge found under each icon. When shown, it marks the lower completed slots as
 * already claimed. The highest completed slot gets an animated claim: input is blocked and, once
 * the show tweens end, its badge and fly-offs play. If that slot is the last one, confetti and the
 * jackpot sound play, and after the fly-offs a coroutine shrinks every slot, resets the manager's
 * slots, refills and regrows them, then releases input. PopupManager calls show_if_pending from
 * its ordered pending pass, and a share click dismisses the popup and posts a feed entry built
 * from m_complete_index.
 */
using UnityEngine;
using System.Collections;

public class PopupLoginReward : PopupBase
{
	#region exposed to editor
	[SerializeField] private ParticleSystem m_confetti;
	[SerializeField] private UILabel m_mesage;
	[SerializeField] private Transform	m_display_today;
	[SerializeField] private Transform	m_display_tomorrow;
	[SerializeField] private float		m_repopulate_delay;
	[SerializeField] private float		m_icon_alpha;
	#endregion
	/// <summary>
	/// Highest completed slot found by on_show_start, or -1 when none is complete; it picks the
	/// animated slot, places the today/tomorrow markers and decides whether the cycle restarts.
	/// </summary>
	private int					m_complete_index;
	/// <summary>
	/// Parallel to m_widgets_reward: entry i of both arrays and LoginRewardSlots[i] describe the
	/// same slot, so the manager needs at least as many slots as there are icons.
	/// </summary>
	private WidgetComplete[]	m_widgets_complete;
	private WidgetRewardIcon[]	m_widgets_reward;
	public static bool Pending { get; set; }
	/// <summary>
	/// popups can only be shown if
	/// the popup is pending
	/// none of the popups are active
	/// OR the screen: machines is the current active screen
	/// </summary>
	public static bool show_if_pending()
	{
		// Returns false without clearing Pending, so a blocked request stays queued and the next
		// show_pending_popups pass tries it again.
		if (!Pending || MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() || MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active()) return false;
		// An open screen blocks this popup only when that screen is not ScreenMachines.
		if (MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active() && !MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenMachines>())
			return false;
		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupLoginReward>().show();
		Pending = false;
		return true;
	}
	protected override void Awake()
	{
		base.Awake();
		// The sorted order returned here defines the slot index used by every loop below.
		m_widgets_reward = SortingHelper.get_sorted_component_list<WidgetRewardIcon>(this, false);
		m_widgets_complete = new WidgetComplete[m_widgets_reward.Length];
		// Takes the first WidgetComplete under each icon, inactive ones included; an icon with
		// none would throw here.
		for (int i = 0; i < m_widgets_reward.Length; i++) m_widgets_complete[i] = m_widgets_reward[i].GetComponentsInChildren<WidgetComplete>(true)[0];
		// The confetti systems stay inactive until a show reaches the last slot.
		m_particle_systems = m_confetti.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem particle_system in m_particle_systems) particle_system.gameObject.SetActive(false);
	}
	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();
		foreach (ParticleSystem particle_system in m_particle_systems) particle_system.gameObject.SetActive(false);
	}
	private void on_flyoffs_complete()
	{
		// After the last slot's fly-offs, input stays blocked until repopulate_coroutine ends;
		// otherwise it is released here.
		if (m_complete_index == m_widgets_reward.Length - 1) StartCoroutine(repopulate_coroutine());
		else enable_input(this);
	}
	public void on_share_click()
	{
		dismiss();
		try_post_to_feed();
	}
	protected override void on_show_start()
	{
		base.on_show_start();
		for (int i = 0; i < m_widgets_reward.Length; i++)
		{
			WidgetRewardIcon.Options options = new WidgetRewardIcon.Options();
			options.reward = MonoBehaviourSingleton<LoginRewardManager>.Instance.LoginRewardSlots[i].Reward;
			options.verbose = i == m_widgets_reward.Length - 1;
			m_widgets_reward[i].popuplate(options);
			// Badges start hidden and reappear only through the play calls below.
			NGUITools.SetActive(m_widgets_complete[i], false);
		}
		m_complete_index = -1;
		// Walking down from the last slot makes the first completed slot met the highest one. For
		// example, with slots 0 to 3 complete, slot 3 animates while slots 0 to 2 are dimmed and
		// badged at once.
		for (int i = m_widgets_complete.Length - 1; i >= 0; i--)
		{
			if (MonoBehaviourSingleton<LoginRewardManager>.Instance.LoginRewardSlots[i].IsComplete)
			{
				if (m_complete_index == -1)
				{
					// show_flyoffs reads m_complete_index, which is set on the next line, before
					// the delayed call fires.
					GameHelper.wait_to_call(this, show_flyoffs, UIHelper.get_tween_duration(m_show_tweens), false);
					m_complete_index = i;
					disable_input(this);
				}
				else
				{
					// Already claimed slots are dimmed to m_icon_alpha and their badge is played
					// with true, whereas show_flyoffs passes false.
					m_widgets_reward[i].set_alpha(m_icon_alpha, 0f);
					m_widgets_complete[i].play(true);
				}
			}
		}
		// With 7 slots: index 3 shows both markers (today over slot 3, tomorrow over slot 4),
		// index 6 hides both, and index -1 shows only tomorrow.
		NGUITools.SetActive(m_display_today, m_complete_index >= 0 && m_complete_index < m_widgets_reward.Length - 1);
		NGUITools.SetActive(m_display_tomorrow, m_complete_index < m_widgets_reward.Length - 1);
		if (m_complete_index >= 0) m_display_today.position = new Vector3(m_widgets_reward[m_complete_index].transform.position.x, m_display_today.position.y, 0f);
		if (m_complete_index == m_widgets_reward.Length - 1)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.JackpotWin, 0f);
			foreach (ParticleSystem particle_system in m_particle_systems)
			{
				particle_system.gameObject.SetActive(true);
				particle_system.Play();
			}
		}
		else
		{
			// With m_complete_index at -1 this places tomorrow over slot 0; both markers take
			// their height from m_display_today.
			m_display_tomorrow.position = new Vector3(m_widgets_reward[m_complete_index + 1].transform.position.x, m_display_today.position.y, 0f);
		}
		if (m_complete_index < 0)
			m_mesage.text = string.Empty;
		else if(LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
			m_mesage.text = string.Format("{0}\nShare your achievement with your friends!", StringDefinitions.build_you_won(MonoBehaviourSingleton<LoginRewardManager>.Instance.LoginRewardSlots[m_complete_index].Reward));
		else
			m_mesage.text = string.Format("{0}\n和好朋友分享你的成就吧！", StringDefinitions.build_you_won(MonoBehaviourSingleton<LoginRewardManager>.Instance.LoginRewardSlots[m_complete_index].Reward));
	}
	protected override void post_to_feed(string picture_name, string post_name, string description, FeedPostType type)
	{
		if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
		{
			// Without a completed slot, the incoming description is passed through unchanged.
			if (m_complete_index >= 0) description = string.Format("I collected {0} for playing today!", StringDefinitions.build_description(MonoBehaviourSingleton<LoginRewardManager>.Instance.LoginRewardSlots[m_complete_index].Reward));
			base.post_to_feed(SocialManager.PICTURE_NAME_LOGIN_REWARD, "Loyalty Bonus", description, FeedPostType.LoginReward);
		}
		else
		{
			// The non-English post uses fixed text and ignores both the description and the
			// completed slot.
			base.post_to_feed(SocialManager.PICTURE_NAME_LOGIN_REWARD, "登录奖励", "在线时间越长，金币奖励越多哦！", FeedPostType.LoginReward);
		}
	}
	private IEnumerator repopulate_coroutine()
	{
		// hide each slot
		for (int i = 0; i < m_widgets_reward.Length; i++)
		{
			NGUITools.SetActive(m_widgets_complete[i], false);
			// Each shrink lasts twice the step delay, so neighbouring slots overlap as they
			// shrink.
			TweenScale.Begin(m_widgets_reward[i].gameObject, m_repopulate_delay * 2, MathHelper.VECTOR3_ZERO);
			yield return new WaitForSeconds(m_repopulate_delay);
		}
		// Slots are reset only after every icon has begun hiding, so the new rewards never appear
		// on the old icons.
		MonoBehaviourSingleton<LoginRewardManager>.Instance.reset_slots();
		yield return new WaitForSeconds(m_repopulate_delay);
		// repopulate with new slots
		for (int i = 0; i < m_widgets_reward.Length; i++)
		{
			WidgetRewardIcon.Options options = new WidgetRewardIcon.Options();
			options.reward = MonoBehaviourSingleton<LoginRewardManager>.Instance.LoginRewardSlots[i].Reward;
			options.verbose = i == m_widgets_reward.Length - 1;
			m_widgets_reward[i].popuplate(options);
			TweenScale.Begin(m_widgets_reward[i].gameObject, m_repopulate_delay * 2, MathHelper.VECTOR3_ONE);
			yield return new WaitForSeconds(m_repopulate_delay);
		}
		foreach (ParticleSystem particle_system in m_particle_systems)
			particle_system.Stop();
		NGUITools.SetActive(m_display_tomorrow, true);
		// The cycle restarts, so tomorrow's marker moves over slot 0.
		m_display_tomorrow.position = new Vector3(m_widgets_reward[0].transform.position.x, m_display_today.position.y, 0f);
		enable_input(this);
		yield return null;
	}
	private void show_flyoffs()
	{
		// Claims the slot by setting its alpha, playing its badge and starting its fly-offs, then
		// uses the fly-off duration they return to time on_flyoffs_complete.
		m_widgets_reward[m_complete_index].set_alpha(m_icon_alpha, 1f);
		m_widgets_complete[m_complete_index].play(false);
		float delay = m_widgets_reward[m_complete_index].show_flyoffs();
		GameHelper.wait_to_call(this, on_flyoffs_complete, delay, false);
	}
}
