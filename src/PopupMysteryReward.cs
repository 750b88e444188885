using UnityEngine;
using System;

/// <summary>
/// Mystery reward popup. In-game when a mystery capsule has been collected.
/// </summary>
public class PopupMysteryReward : PopupBase
{
    [SerializeField] ParticleSystem[] m_particle_systems_box;
    [SerializeField] Choreography m_choreography_box;
    [SerializeField] Transform m_widget_reward_attach;
    [SerializeField] UISprite m_silhouette;
    [SerializeField] UILabel m_label_reward;

    /// <summary>
    /// Loot event data pending to show a mystery capsule reward.
    /// </summary>
    public static LootEventData PendingLootEventData { get; set; }

    /// <summary>
    /// Reward this popup is based on.
    /// </summary>
    LootCapsuleMysteryReward m_capsule;

    /// <summary>
    /// Loot event data pending.
    /// </summary>
    LootEventData m_loot_event_data = new LootEventData();

    /// <summary>
    /// Reward visual.
    /// </summary>
    WidgetRewardIcon m_widget_reward_icon;

    /// <summary>
    /// Invoked when the user has rejected the request for the ad watch to collect the prize.
    /// </summary>
    public static event Action<RewardBase> on_mystery_reward_declined_event;

    /// <summary>
    /// Invoked when the user has requested the ad watch to collect the prize.
    /// </summary>
    public static event Action<RewardBase> on_mystery_reward_requested_event;

    /// <summary>
    /// Hides the reward.
    /// </summary>
    void hide_reward()
    {
        NGUITools.SetActive(m_silhouette, true);
        NGUITools.SetActive(m_label_reward, false);
        NGUITools.SetActive(m_widget_reward_icon, false);
    }

    public override bool navigate_backwards()
    {
        if (base.navigate_backwards())
        {
            on_decline_click();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Displays the reward.
    /// </summary>
    void on_choreography_finished_listener()
    {
        reveal_reward();
        NGUITools.SetActive(m_choreography_box, false);

        // Plays particles.
        m_particle_systems_box[0].transform.position = m_widget_reward_icon.transform.position;
        UIHelper.play_particles(m_particle_systems_box);

        enable_input(this);
    }

    /// <summary>
    /// User declined to watch the ad for collecting mystery reward.
    /// </summary>
    public void on_decline_click()
    {
        if (on_mystery_reward_declined_event != null)
        {
            on_mystery_reward_declined_event(Reward);
        }

        m_capsule.decline();
        m_capsule = null;
        dismiss();
    }

    void on_flyoffs_complete()
    {
        m_capsule = null;
        dismiss();
    }

	void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceSource source) 
	{
		PopupPlayerResourceOffer.Options options = new PopupPlayerResourceOffer.Options();
		
		options.success = true;
		options.resource_type = resource_type;
		options.amount = delta;
	}

    /// <summary>
    /// The user choose to collect the reward.
    /// </summary>
    public void on_request_click()
    {
        if (on_mystery_reward_requested_event != null)
        {
            on_mystery_reward_requested_event(Reward);
        }

        dismiss();
		PlayerResource.on_resource_changed_event += on_player_resource_changed_listener;
        Reward.activate();
		PlayerResource.on_resource_changed_event -= on_player_resource_changed_listener;
    }

    protected override void on_show_start()
    {
        base.on_show_start();

        disable_input(this);

        // Copies data;
        m_loot_event_data = PendingLootEventData;

        // Just gets out if loot is wrong type.
        m_capsule = m_loot_event_data.loot as LootCapsuleMysteryReward;

        if (m_capsule == null)
        {
            // Just doesn't show the errors.
            dismiss();
        }
        else
        {
            // Instantiates widget.
            if (m_widget_reward_icon == null)
            {
                m_widget_reward_icon = UIPrefabReferences.instantiate<WidgetRewardIcon>(m_widget_reward_attach);
            }

            // Gets the mystery prize.
            WidgetRewardIcon.Options options = new WidgetRewardIcon.Options();
            options.reward = Reward;
            options.verbose = true;
            options.label = m_label_reward;
            m_widget_reward_icon.popuplate(options);

            hide_reward();
            GameHelper.wait_to_call(this, () => play_choreography(), UIHelper.get_tween_duration(m_show_tweens));
        }
    }

    /// <summary>
    /// Processes beldarex ads callback for mystery rewards.
    /// </summary>
    /// <returns><c>true</c>, if it really is a mystery reward and has processed it, <c>false</c> otherwise.</returns>
    /// <param name="points">Points.</param>
    public override bool on_web_redirect_complete(int points)
    {
        // Only processes when points were earned and the reward is set.
        if (points <= 0 || Reward == null)
        {
            return false;
        }

		PlayerResource.on_resource_changed_event += on_player_resource_changed_listener;
        Reward.activate();
		PlayerResource.on_resource_changed_event -= on_player_resource_changed_listener;

        return true;
    }

    /// <summary>
    /// Plays the choreography to get the reward from the capsule to the widget.
    /// </summary>
    void play_choreography()
    {
        Choreography.Options options = new Choreography.Options()
        {
            bezier_options = new BezierPath.Options()
            {
                start = m_loot_event_data.screen_position,
                end = m_widget_reward_icon.transform,
                end_moves = true,
                on_finished_event = on_choreography_finished_listener
            }
        };

        m_choreography_box.play(options);
    }

    /// <summary>
    /// Reveals the reward and hides the silhouette.
    /// </summary>
    void reveal_reward()
    {
        NGUITools.SetActive(m_silhouette, false);
        NGUITools.SetActive(m_label_reward, true);
        NGUITools.SetActive(m_widget_reward_icon, true);
    }

    /// <summary>
    /// Shows the if pending.
    /// </summary>
    /// <returns><c>true</c>, if pending was shown, <c>false</c> otherwise.</returns>
    public static bool show_if_pending()
    {
        bool is_showing = 
            !PendingLootEventData.Equals(new LootEventData()) &&
            !MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() &&
            !MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active();

        if (is_showing)
        {
            MonoBehaviourSingleton<PopupManager>.Instance.get<PopupMysteryReward>().show();
            PendingLootEventData = new LootEventData();
        }

        return is_showing;
    }

    /// <summary>
    /// Current reward.
    /// </summary>
    public RewardBase Reward
    {
        get
        {
            if (m_capsule != null && m_capsule.Rewards.Count > 0)
            {
                return m_capsule.Rewards[0];
            }
            else
            {
                return null;
            }
        }
    }
}
