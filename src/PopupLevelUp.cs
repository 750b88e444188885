/*
 * Runs the level-up popup as two pages: on show it plays the level-up sound, fills a reward widget
 * for the player's current level and animates the level page in. A click on that page flips to the
 * reward page and plays either the claw choreography for a claw capsule reward or the reward
 * widget's flyoffs, with input blocked until that time has passed. The static Pending flag and
 * show_if_pending hold the popup back until no screen, popup, tutorial or prize-line choreography
 * is active.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;

public class PopupLevelUp : PopupBase
{
	/// <summary>
	/// Cleared by show_if_pending only once the popup actually opens.
	/// </summary>
	public static bool Pending { get; set; }

	[SerializeField] Animation m_animation;
	[SerializeField] Choreography m_choreography_claw;
	[SerializeField] Transform m_transform_button_claw;
	[SerializeField] GameObject m_display_free_currency_limited_unlocked;
	[SerializeField] GameObject m_display_free_currency_premium_unlocked;
	[SerializeField] GameObject m_display_level;
	[SerializeField] GameObject m_display_reward;
	[SerializeField] GameObject m_button_dismiss;
	[SerializeField] GameObject m_button_okay;
    [SerializeField] GameObject m_button_share;
	[SerializeField] Transform m_anchor_widget_reward;
	[SerializeField] UITweener m_tween_flip;
	[SerializeField] UITweener m_tween_slam;
	[SerializeField] UILabel m_label_level;
	[SerializeField] UILabel m_label_reward_value;
	[SerializeField] float m_display_deley;
	[SerializeField] float m_click_deley;
    /// <summary>
    /// Created on the first show and reused on later shows.
    /// </summary>
    private WidgetRewardIcon m_widget_reward;

	/// <summary>
	/// Input stays disabled for m_display_deley plus m_click_deley seconds; the slam tween is
	/// hidden during the first wait and reset before it plays.
	/// </summary>
	IEnumerator display_level_coroutine()
	{
		disable_input(this);
		NGUITools.SetActive(m_tween_slam, false);
		m_animation.Rewind();
		m_animation.Play();
		yield return new WaitForSeconds(m_display_deley);
		NGUITools.SetActive(m_tween_slam, true);
		// Resetting the flip tween here leaves it at its start for the later flip to the reward
		// page.
		m_tween_flip.ResetToBeginning();
		m_tween_slam.ResetToBeginning();
		m_tween_slam.PlayForward();
		yield return new WaitForSeconds(m_click_deley);
		enable_input(this);
	}

	/// <summary>
	/// The page swap happens halfway through the flip, e.g. with a 0.6 second flip the reward page
	/// appears at 0.3 seconds, and input stays blocked for the other 0.3 seconds plus the collect
	/// time.
	/// </summary>
	IEnumerator display_rewards_coroutine()
	{
		disable_input(this);
		
		m_tween_flip.ResetToBeginning();
		m_tween_flip.PlayForward();
		yield return new WaitForSeconds(m_tween_flip.duration * 0.5f);
		
		swap_displays(false);
		
		yield return new WaitForSeconds(m_tween_flip.duration * 0.5f);

		// reward screen time
		RewardLevelUnlockCapsule level_capsule = MonoBehaviourSingleton<LevelRewardManager>.Instance.get_reward(MonoBehaviourSingleton<Player>.Instance.Level) as RewardLevelUnlockCapsule;
		// Any reward that is not a claw capsule, including a null result from the cast, goes to
		// the reward widget's flyoffs.
		float time_to_collect = 0;
		if (level_capsule != null && level_capsule.CapsuleType == CapsuleType.Claw)
		{
			// play the choreography
			time_to_collect = play_claw_choreography();
		}
		else
		{
			time_to_collect = m_widget_reward.show_flyoffs();
		}

		yield return new WaitForSeconds(time_to_collect);
		
		enable_input(this);
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();
		// The HUD claw button is refreshed and the top HUD widgets are unpaused as the popup
		// starts to close.
		UIManager.HUDBottom.refresh_button_claw();
        UIManager.HUDTop.unpause_all_widgets();
    }

	public void on_display_level_click()
	{
		StartCoroutine(display_rewards_coroutine());
	}

    public void on_share_click()
    {
        dismiss();
        try_post_to_feed();
    }

	protected override void on_show_start()
	{
		base.on_show_start();

        MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.PlayerLevelUp);
        MonoBehaviourSingleton<SoundManager>.Instance.duck_music(0f);
        // The music is lifted after the level-up sound's duration, so it stays lowered while that
        // sound plays.
        MonoBehaviourSingleton<SoundManager>.Instance.lift_music(MonoBehaviourSingleton<SoundManager>.Instance.get_duration(SoundType.PlayerLevelUp));

		// lazy initialization
		if (m_widget_reward == null)
			m_widget_reward = UIPrefabReferences.instantiate<WidgetRewardIcon>(m_anchor_widget_reward);

		// hide the page that displays your level, show the page that displays your reward
		swap_displays(true);

		// Both the level label and the reward widget are filled before display_level_coroutine
		// starts animating the level page.
		m_label_level.text = MonoBehaviourSingleton<Player>.Instance.Level.ToString();
		WidgetRewardIcon.Options options = new WidgetRewardIcon.Options();
		options.reward = MonoBehaviourSingleton<LevelRewardManager>.Instance.get_reward(MonoBehaviourSingleton<Player>.Instance.Level);
		options.label = m_label_reward_value;
		m_widget_reward.popuplate(options);
		
		StartCoroutine(display_level_coroutine());
	}

	/// <summary>
	/// Returns the choreography duration, which the caller waits on and which also delays the HUD
	/// claw button refresh.
	/// </summary>
	float play_claw_choreography()
	{
		NGUITools.SetActive(m_choreography_claw, true);

		// move into place now rather than where the player was before this popup opened
		m_transform_button_claw.position = UIManager.HUDBottom.TransformClaws.position;

		// play the choreo
		Choreography.Options options = new Choreography.Options()
		{
			bezier_options = new BezierPath.Options()
			{
				end = m_transform_button_claw
			}
		};
		m_choreography_claw.play(options);
		// The duration is computed from the same options passed to play, so the wait matches the
		// animation that runs.
		float delay = m_choreography_claw.calculate_duration(options);

		// show the claw on this widget after the choreo is finished
		GameHelper.wait_to_call(this, UIManager.HUDBottom.refresh_button_claw, delay, false);

		return delay;
	}

    protected override void post_to_feed(string picture_name, string post_name, string description, FeedPostType type)
    {
        // A machine unlock at the current level gives a post whose picture name is built from the
        // machine type; any other reward gives a level-up post.
        RewardLevelUnlockMachine machineUnlock = MonoBehaviourSingleton<LevelRewardManager>.Instance.get_reward(MonoBehaviourSingleton<Player>.Instance.Level) as RewardLevelUnlockMachine;
        if (machineUnlock != null)
        {
            picture_name = string.Format(SocialManager.PICTURE_NAME_MACHINE_UNLOCKED, machineUnlock.Machine.MachineType.ToString());
            post_name = string.Format("{0} Unlocked", machineUnlock.Machine.DisplayName);
            description = string.Format("I just unlocked the {0} machine!", machineUnlock.Machine.DisplayName);
            type = FeedPostType.MachineUnlock;
        }
        else
        {
            picture_name = SocialManager.PICTURE_NAME_LEVEL_UP;
            post_name = "Level Up";
            description = string.Format("I reached Level {0}!", MonoBehaviourSingleton<Player>.Instance.Level);
            type = FeedPostType.MachineUnlock;
        }

        base.post_to_feed(picture_name, post_name, description, type);
    }

	public static bool show_if_pending()
	{
		// Unlike the other pending popups, this one also waits for any active screen.
		if (!Pending || MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active() || MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() || MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active())
			return false;

		// While the prize line's complete choreography runs, Pending stays true so a later call
		// can show the popup.
		if (UIManager.Toaster.ToastPrizeLine.IsCompleteChoreographyActive)
			return false;

		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupLevelUp>().show();
		Pending = false;
        return true;
	}

	/// <summary>
	/// true shows the level page with all three buttons hidden; false shows the reward page with
	/// either okay (level below ShareLeveUp) or dismiss and share (level at or above it), e.g. with
	/// ShareLeveUp 5, level 4 gets okay and level 5 gets dismiss and share.
	/// </summary>
	void swap_displays(bool show_level)
	{
		NGUITools.SetActive(m_choreography_claw, false);
		NGUITools.SetActive(m_display_free_currency_limited_unlocked, false);
		NGUITools.SetActive(m_display_free_currency_premium_unlocked, false);
		NGUITools.SetActive(m_display_level, show_level);
		NGUITools.SetActive(m_display_reward, !show_level);
		
		NGUITools.SetActive(m_button_okay, !show_level && MonoBehaviourSingleton<Player>.Instance.Level < MonoBehaviourSingleton<SocialManager>.Instance.ShareLeveUp);
		NGUITools.SetActive(m_button_dismiss, !show_level && MonoBehaviourSingleton<Player>.Instance.Level >= MonoBehaviourSingleton<SocialManager>.Instance.ShareLeveUp);
		NGUITools.SetActive(m_button_share, !show_level && MonoBehaviourSingleton<Player>.Instance.Level >= MonoBehaviourSingleton<SocialManager>.Instance.ShareLeveUp);
	}
}
