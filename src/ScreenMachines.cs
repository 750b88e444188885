/*
 * Runs the machine list screen and its level-progress markers. On refresh it hides the
 * current-level and next-reward markers, finds the next level with a special reward, and
 * subscribes for star toggle completion. As star widgets report their levels, the markers move
 * onto the matching stars and the reward icon is filled in. The current-level marker appears once
 * the player's own star finishes toggling, and the next-reward marker follows when that marker's
 * tweens end, while back navigation opens the quit popup instead of leaving.
 */
using System.Linq;

using UnityEngine;

/**
 * UI for the machines.
 */
public class ScreenMachines : ScreenScrollView
{
    [SerializeField]		private GameObject				m_display_current_level;
    [SerializeField]		private GameObject				m_display_next_reward;
    [SerializeField]		private UILabel[]				m_label_next_reward;
    [SerializeField]        private Transform               m_widget_reward_attach;
    [SerializeField]        private WidgetCollect           m_widget_collect;
    private int                                             m_next_reward_level;
    private WidgetRewardIcon                                m_widget_reward;
    
    // Properties /////////////////////////////////////////////////////////////
    public WidgetCollect WidgetCollect        { get { return m_widget_collect; } }

    // Private Functions //////////////////////////////////////////////////////
    private int get_next_reward_level()
    {
        // Scans levels above the player's up to 99 and returns the first whose reward is neither a
        // resource nor a machine unlock; e.g. at level 5, with resources at 6 and 7 and another
        // reward at 8, it returns 8. Returns -1 when none is found, which
        // reveal_display_next_reward treats as nothing to show.
        for (int i = MonoBehaviourSingleton<Player>.Instance.Level + 1; i < 100; ++i)
        {
            var reward = MonoBehaviourSingleton<LevelRewardManager>.Instance.get_reward(i);

            if (reward is RewardLevelResource == false && reward is RewardLevelUnlockMachine == false)
                return i;
        }
        
        return -1;
    }

    // Public Functions ///////////////////////////////////////////////////////
    public Transform get_transform_of_play_button(int index)
    {
        // Returns null for an index outside m_data or for a widget that is not a WidgetMachine.
        if (GameHelper.is_index_valid(m_data, index) == false)
            return null;

        var widget = get_widget(index) as WidgetMachine;
        if (widget == null)
            return null;
        
		return widget.TransformPlay;
    }
    
    public override bool navigate_backwards()
    {
		// Returning true tells the caller back was handled; with input disabled it returns false
		// and nothing opens.
		if (InputDisabled == false)
		{
			MonoBehaviourSingleton<PopupManager>.Instance.get<PopupQuit>().show();
			return true;
		}
        
        return false;
    }
    
    protected override void on_dismiss_start()
    {
		base.on_dismiss_start();
        MonoBehaviourSingleton<SoundManager>.Instance.play_music(SoundType.MusicNewnessSticker);
        WidgetStarProgression.reset_animation_index();
    }
    
    private void on_resource_changed_listener(PlayerResourceType type, int amount, int delta, PlayerResourceSource source)
    {
        if (gameObject.activeInHierarchy && type == PlayerResourceType.XP)
            refresh();
    }

    public void on_settings_click()
    {
        MonoBehaviourSingleton<PopupManager>.Instance.get<PopupSettings>().show();
    }

    protected override void on_show_start()
    {
        base.on_show_start();
        
        // Before the world is set up, input is turned off and turned back on after one second.
        if (Main.IsWorldSetup == false)
        {
            disable_input(this);
            enable_input(this, 1.0f);
        }
        
        MonoBehaviourSingleton<SoundManager>.Instance.pause_music();
        MonoBehaviourSingleton<LoginRewardManager>.Instance.on_login_listener();
    }
    
    private void on_star_level_assigned_listener(WidgetStarProgression star)
    {
        // The star for the player's level gets the current-level marker; the star for the next
        // reward level gets the reward icon, created under m_widget_reward_attach on first use and
        // reused after.
        if (star.Level == MonoBehaviourSingleton<Player>.Instance.Level)
        {
            m_display_current_level.transform.position = star.transform.position;
        }
        else if (star.Level == m_next_reward_level)
        {
            if (m_widget_reward == null)
            {
                m_widget_reward = UIPrefabReferences.instantiate<WidgetRewardIcon>(m_widget_reward_attach);
            }
            
            var options = new WidgetRewardIcon.Options
            {
                reward = MonoBehaviourSingleton<LevelRewardManager>.Instance.get_reward(m_next_reward_level),
            };
            
            m_widget_reward.popuplate(options);
            
            string format_string = (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN ?
             "Unlocked at\nlevel {0}" : "解锁等级\n{0}级");

            UIHelper.set_text(m_label_next_reward, string.Format(format_string, m_next_reward_level));
            
            m_display_next_reward.transform.position = star.transform.position;
            
            // If the highest unlocked machine unlocks at exactly the player's level, the
            // next-reward marker is revealed here without waiting for
            // on_star_toggle_complete_listener.
            if (MonoBehaviourSingleton<MachineManager>.Instance.get_max_unlocked_machine().UnlockLevel == MonoBehaviourSingleton<Player>.Instance.Level)
                reveal_display_next_reward();
        }
    }
    
    private void on_star_toggle_complete_listener(WidgetStarProgression star)
    {
        if (star.Level == MonoBehaviourSingleton<Player>.Instance.Level)
        {
			// Unsubscribes once the player's star completes, so this runs once per refresh, which
			// subscribes again.
			WidgetStarProgression.on_toggle_complete_event -= on_star_toggle_complete_listener;
			
            NGUITools.SetActive(m_display_current_level, true);
            
            var tween = UIHelper.play_tweens(m_display_current_level.GetComponentsInChildren<UITweener>(), true, true);
            
            // The reveal is scheduled for when the marker tween ends, its delay plus its duration.
            GameHelper.wait_to_call(this, reveal_display_next_reward, tween.delay+ tween.duration);
        }
    }
    
    public override void refresh()
    {
		// Subscribes on every refresh; the listener removes itself once the player's star
		// completes.
		WidgetStarProgression.on_toggle_complete_event += on_star_toggle_complete_listener;
        WidgetStarProgression.reset_animation_index();
        
        NGUITools.SetActive(m_display_current_level, false);
        NGUITools.SetActive(m_display_next_reward, false);
        
        // Computed before base.refresh so the star listeners use the new value.
        m_next_reward_level = get_next_reward_level();
        
		base.refresh();
    }
    
    private void reveal_display_next_reward()
    {
        // A level of 1 or below, including -1, shows no next-reward marker.
        if (m_next_reward_level > 1)
        {
            NGUITools.SetActive(m_display_next_reward, true);
            UIHelper.play_tweens(m_display_next_reward.GetComponentsInChildren<UITweener>(), true, true);
        }
    }
    
    protected override void setup_data()
    {
        m_data = MonoBehaviourSingleton<MachineManager>.Instance.Machines.ToArray();
        // Machines are sorted by weight for display order.
        SortingHelper.sort(m_data, SortType.Weight);
    }
    
    protected override void setup_listeners()
    {
        base.setup_listeners();
        
        PlayerResource.on_resource_changed_event += on_resource_changed_listener;
        WidgetStarProgression.on_level_assigned_event += on_star_level_assigned_listener;
    }
}
