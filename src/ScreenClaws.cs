/*
 * Runs the claw screen: a centered scroll list of the player's claws, where the centered claw
 * becomes the selection and drives the attribute widgets, labels and claw display. When the screen
 * starts to close, that claw is equipped if it differs from the current one. Selection reaches the
 * SelectedClawData setter from on_center_listener and from the inventory and show handlers, and
 * the setter calls refresh. Inventory events for added, sold and upgraded claws either mark the
 * data stale for the next show or, while showing, rebuild and reselect at once. Holding an arrow
 * chains shift_data through the centering callback with a shrinking delay, and upgrades run a
 * coroutine of flyoffs that keeps input off until no flyoff is active.
 */
using System;
using System.Collections;
using System.Linq;

using UnityEngine;

using InputHandlerMessage = InputEventData;

/**
 * Displays claws for viewing, upgrading, and activating.
 */
public class ScreenClaws : ScreenScrollView
{
	/// <summary>
	/// Floor for the repeat delay while an arrow is held, so repeated shifts never come closer
	/// together than this many seconds.
	/// </summary>
	private const float MIN_SCROLL_DELAY = 0.01f;

    [SerializeField]                    private WidgetComplete  m_display_max;
    [SerializeField]					private GameObject		m_display_sell;
    [SerializeField]					private GameObject		m_display_upgrade;
    [SerializeField]					private UILabel			m_label_claw_name;
    [SerializeField]					private UILabel			m_label_claw_level;
    [SerializeField]					private UILabel			m_label_upgrade_cost;
    /// <summary>
    /// Pause between successive attribute flyoffs in upgrade_coroutine; it also shortens the wait
    /// after the last flyoff.
    /// </summary>
    [SerializeField]					private float			m_flyoff_delay;
    /// <summary>
    /// Starting repeat delay when an arrow press begins; on_center_listener lowers it after each
    /// step.
    /// </summary>
    [SerializeField]                    private float           m_scroll_delay;
    private WidgetClawAttribute[]		m_widgets_attributes;
    private WidgetClawDisplay			m_widget_claw_display;
    private ClawSaveData				m_selected_claw;
    /// <summary>
    /// Arrow-hold flags; at most one is set, since a press is ignored while either is true, and
    /// shift_data does nothing once both are clear.
    /// </summary>
    private bool                        m_scrolling_right;
    private UIButton					m_button_upgrade;
    /// <summary>
    /// Set whenever a claw is added or sold and cleared by setup_data, so a hidden screen rebuilds
    /// its list on the next show.
    /// </summary>
    private bool						m_data_dirty;
    private float                       m_current_scroll_delay;
    private bool                        m_scrolling_left;
    
    // Properties ///////////////////////////////////////////////////
    public ClawSaveData SelectedClawData
    {
        get { return m_selected_claw; }
        // Every assignment, even of the same claw, triggers refresh, which updates the view only
        // while the screen is showing.
        set
        {
            m_selected_claw = value;
            
            refresh();
        }
    }

    public Transform TransformButtonUpgrade { get { return m_display_upgrade.transform; } }
    
    /// <summary>
    /// First active claw widget whose claw has not been viewed, scanning in widget order; null when
    /// every active claw has been viewed.
    /// </summary>
    public Transform TransformClawNew
    {
        get
        {
            for (int i = 0; i < m_widgets.Length; ++i)
            {
                var widget = m_widgets[i] as WidgetClaw;
                
                if (widget.gameObject.activeSelf == true && widget.ClawData.Viewed == false)
                    return widget.transform;
            }
            return null;
        }
    }

    /// <summary>
    /// Equips the selected claw through ClawManager only when nothing is equipped or the equipped
    /// claw has a different InstanceID, so closing the screen on the current claw swaps nothing.
    /// </summary>
    private void activate_claw()
    {
        if (SelectedClawData != null)
		{
            if (ClawInventory.Current == null || ClawInventory.Current.InstanceID != SelectedClawData.InstanceID)
            {
                MonoBehaviourSingleton<ClawManager>.Instance.swap_to_claw(SelectedClawData);
            }
		}
	}

    /// <summary>
    /// Centers the list on the widget showing m_data[index]; an out-of-range index, or an item with
    /// no widget, does nothing, so shifting past either end of the list has no effect.
    /// </summary>
    private void center_on_data_index(int index)
    {	
        if (index >= 0 && index < m_data.Length)
        {
            var widget = Array.Find(m_widgets, x => x.Data == m_data[index]);
            
            if (widget != null)
                m_center_on_child.CenterOn(widget.transform);
        }
    }

    /// <summary>
    /// Called by the center-on-child component whenever a widget is centered; centering changes the
    /// selection here.
    /// </summary>
    private void on_center_listener(GameObject obj)
    {
        if (IsShowing == true)
        {
            var widget = obj.GetComponent<WidgetClaw>();

            if (widget != null && SelectedClawData != widget.ClawData)
                SelectedClawData = widget.ClawData;

            // While an arrow is held, each centering schedules the next shift after the current
            // delay, then cuts the delay by this frame's deltaTime, never below MIN_SCROLL_DELAY;
            // e.g. starting at 0.3 with a deltaTime of 0.02, the gaps run 0.3, 0.28, 0.26 and so
            // on, so holding an arrow speeds up.
            if (m_scrolling_left == true ||  m_scrolling_right == true)
            {
                Debug.Log(m_current_scroll_delay);
                
                // The delegate reads the flags when it runs, so releasing the arrow before the
                // delay ends leaves shift_data with both flags clear and nothing moves.
                GameHelper.wait_to_call(this, delegate { shift_data((m_scrolling_left == true) ? 1 : -1); }, m_current_scroll_delay);
                m_current_scroll_delay = Mathf.Max(MIN_SCROLL_DELAY, m_current_scroll_delay - Time.deltaTime);   
            }
        }
    }
    
    /// <summary>
    /// Any add marks the list stale; when visible, the list is rebuilt at once, scrolled to the new
    /// claw and that claw selected.
    /// </summary>
    private void on_claw_added_listener(ClawSaveData claw_data, AcquisitionType acquisition_type)
    {
        // Update the data since we bought a new claw.
        m_data_dirty = true;
        
        if (IsShowing == true)
        {
            rebuild_data();
            snap_to_data(claw_data);
            SelectedClawData = claw_data;
        }
    }
    
    private void on_claw_sold_listener(ClawSaveData claw_data)
    {
        // Update the data since we sold a claw.
        m_data_dirty = true;
        
        if (IsShowing == true)
        {
            // The index is taken before rebuild_data because the sold claw is gone afterwards;
            // clamping selects the neighbour at the same position, e.g. selling the last of five
            // claws (index 4) leaves four, and Clamp(4, 0, 3) picks index 3.
            var claw_index = Array.IndexOf(m_data, claw_data);
            rebuild_data();
            claw_data = m_data[Mathf.Clamp(claw_index, 0, m_data.Length - 1)] as ClawSaveData;
            snap_to_data(claw_data);
            SelectedClawData = claw_data;
        }
    }
    
    /// <summary>
    /// Plays the upgrade animation only for the claw being viewed on a showing screen; upgrades of
    /// other claws are ignored here.
    /// </summary>
    private void on_claw_upgrade_listner(ClawSaveData claw_data, ClawAttribute[] upgraded_attributes)
    {
        if (IsShowing == true && SelectedClawData == claw_data)
            StartCoroutine(upgrade_coroutine(upgraded_attributes));
    }
    
    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();
        
        // Dismissal is the point where the viewed claw becomes the equipped one; display input
        // stays off until on_show_start turns it back on.
        m_widget_claw_display.InputEnabled = false;
		activate_claw();
    }
    
    // like right presses, presses can be scrolled through
    public void on_left_press()
    {
        // A press starts scrolling only when neither arrow is held; it resets the repeat delay and
        // moves one step at once, with direction 1 meaning one index lower in m_data.
        if (m_scrolling_left == false && m_scrolling_right == false)
        {
            m_scrolling_left = true;
            m_current_scroll_delay = m_scroll_delay;
            shift_data(1);
        }
    }
    
    /// <summary>
    /// Clearing the flag is enough to stop the chain, since both pending and future shift_data
    /// calls check it.
    /// </summary>
    public void on_left_release()
    {
        m_scrolling_left = false;
    }
    
    public void on_right_press()
    {
        if (m_scrolling_left == false && m_scrolling_right == false)
        {    
            m_scrolling_right = true;
            m_current_scroll_delay = m_scroll_delay;
            shift_data(-1);
        }
    }
    
    public void on_right_release()
    {
        m_scrolling_right = false;
    }

    /// <summary>
    /// Asks for confirmation through PopupClawSell with the sell value in the text, in English or
    /// the other language; the sale itself runs in sell_selected_claw only when the popup invokes
    /// it.
    /// </summary>
    public void on_sell_click()
    {
        if (SelectedClawData != null)
        {
            var sell_value = MonoBehaviourSingleton<ClawHelper>.Instance.get_sell_value(SelectedClawData);
            bool is_en = LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN;
            string title = is_en ? "Sell" : "卖 出";
            string text = is_en ?  string.Format("Sell {0} for {1}?", SelectedClawData.DisplayName, StringDefinitions.build_string(sell_value, 0)) :  string.Format("卖出{0}获得{1}？", SelectedClawData.DisplayName, StringDefinitions.build_string(sell_value, 0));

            MonoBehaviourSingleton<PopupManager>.Instance.get<PopupClawSell>().show(title, text, sell_selected_claw);
        }
    }
    
    protected override void on_show_start()
    {
        base.on_show_start();
        
        // Rebuilds only if inventory changed while the screen was hidden; then the equipped claw
        // is selected and scrolled to, so each visit opens on the current claw.
        if (m_data_dirty == true)
            rebuild_data();
        
        SelectedClawData = ClawInventory.Current;
        snap_to_data(SelectedClawData);
        
        m_widget_claw_display.InputEnabled = true;
    }
    
	public void on_upgrade_click()
	{
		if (SelectedClawData != null)
			SelectedClawData.upgrade();
	}
    
    /// <summary>
    /// Clicks are ignored while an upgrade flyoff is active; otherwise the clicked claw is centered
    /// and on_center_listener selects it.
    /// </summary>
    public void on_widget_claw_click()
    {
        if (MonoBehaviourSingleton<FlyoffManager>.Instance.is_active<FlyoffScreenUpgrade>() == false)
        {
            var widget = UIEventTrigger.current.GetComponent<WidgetClaw>();
            
            if (widget != null)
            {
                m_center_on_child.CenterOn(widget.transform);
            }
        }
	}

    /// <summary>
    /// Removes itself before anything else, so it reacts to a single particle completion per
    /// subscription. When the claw's level reaches the share threshold, share options for that claw
    /// are stored as pending.
    /// </summary>
    private void on_widget_complete_particles_complete_listener(WidgetComplete widget)
    {
        WidgetComplete.on_particles_complete_event -= on_widget_complete_particles_complete_listener;
    
        // We unveiled a claw.
        if (SelectedClawData.Level >= MonoBehaviourSingleton<SocialManager>.Instance.ShareClawMaxLevel)
        {
            PopupFacebookShare.PendingOptions = new PopupFacebookShare.Options
            {
                claw_data = SelectedClawData
            };
        }
    }
    
    /// <summary>
    /// setup_data must run before setup_widgets, since the widgets are built from the freshly
    /// copied m_data.
    /// </summary>
    private void rebuild_data()
    {
        setup_data();
        setup_widgets();
    }
    
    /// <summary>
    /// Marks the widget holding the selected claw, then shows attribute widget i only when the claw
    /// has an attribute i whose PointLimit is above zero, so unused slots stay hidden; labels and
    /// the claw visual follow.
    /// </summary>
    public override void refresh()
    {
        if (IsShowing == true)
        {
            for (int i = 0; i < m_widgets.Length; ++i)
            {
                var widget = m_widgets[i] as WidgetClaw;
                
                // If the widget and the given data are the same, then the widget is selected.
                widget.Selected = widget.ClawData == SelectedClawData;
            }
            
            if (SelectedClawData != null)
            {
                // Setup each attribute widget. Disable any widget not used.
                for (int i = 0; i < m_widgets_attributes.Length; ++i)
                {
                    if (i < SelectedClawData.Attributes.Count && SelectedClawData.Attributes[i].PointLimit > 0)
                    {
                        NGUITools.SetActive(m_widgets_attributes[i], true);
                        m_widgets_attributes[i].ClawAttribute = SelectedClawData.Attributes[i];
                    }
                    else
                    {
                        NGUITools.SetActive(m_widgets_attributes[i], false);
                    }
                }
                
                set_text();
                
                m_widget_claw_display.set_claw_visual(SelectedClawData);
            }
        }
    }
    
    /// <summary>
    /// The sale goes through the inventory, whose sold event comes back to on_claw_sold_listener to
    /// rebuild and reselect.
    /// </summary>
    private void sell_selected_claw()
    {
        MonoBehaviourSingleton<ClawInventory>.Instance.sell_claw(SelectedClawData);
    }
    
    /// <summary>
    /// The max badge shows when Level equals LevelLimit and the upgrade panel while Level is below
    /// it; the sell panel is hidden when only one claw exists. Below the limit the label reads e.g.
    /// "Level 3 / 10", at the limit only "Level 10".
    /// </summary>
    private void set_text()
    {
        NGUITools.SetActive(m_display_max, SelectedClawData.Level == SelectedClawData.LevelLimit);
        NGUITools.SetActive(m_display_upgrade, SelectedClawData.Level < SelectedClawData.LevelLimit);
        NGUITools.SetActive(m_display_sell, m_data.Length > 1);
        
        m_label_claw_name.text = SelectedClawData.DisplayName;
        // Cost label is filled from ClawHelper's ChangeAmount even at max level, where the upgrade
        // panel is hidden.
        m_label_upgrade_cost.text = MonoBehaviourSingleton<ClawHelper>.Instance.get_upgrade_cost(SelectedClawData).ChangeAmount.ToString();
				
        string format_string = string.Empty;
    
        if (SelectedClawData.Level < SelectedClawData.LevelLimit)
        {
            format_string = LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN ?  "Level {0} / {1}" : "等级 {0} / {1}";
            
            m_label_claw_level.text = string.Format(format_string, SelectedClawData.Level, SelectedClawData.LevelLimit);
        }
        else
        {
            format_string = LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN ? "Level {0}" : "等级 {0}";
            
            m_label_claw_level.text = string.Format(format_string, SelectedClawData.Level);
        }
    }
    
    protected override void setup_data()
    {
        // Copies the inventory list into an array, so later inventory changes show only after the
        // next rebuild.
        m_data = MonoBehaviourSingleton<ClawInventory>.Instance.Claws.ToArray();
        
        m_data_dirty = false;
    }
    
    protected override void setup_display()
    {
        m_button_upgrade = m_display_upgrade.GetComponentInChildren<UIButton>();
        m_widget_claw_display = GetComponentInChildren<WidgetClawDisplay>();
        m_widgets_attributes = SortingHelper.get_sorted_component_list<WidgetClawAttribute>(this, true);
        
        // Delegate.Combine appends this listener to any callbacks already on onCenter instead of
        // replacing them.
        m_center_on_child.onCenter = (UICenterOnChild.OnCenterCallback)Delegate.Combine(m_center_on_child.onCenter, new UICenterOnChild.OnCenterCallback(on_center_listener));
    }

    protected override void setup_listeners()
    {
        base.setup_listeners();
        
        ClawSaveData.on_claw_upgraded_event += on_claw_upgrade_listner;
        ClawInventory.on_claw_added_event += on_claw_added_listener;
        ClawInventory.on_claw_sold_event += on_claw_sold_listener;
    }

    /// <summary>
    /// Moves the selection by one: direction 1 centers the previous index and -1 the next, e.g.
    /// with the selected claw at index 3, a left press centers index 2; nothing happens once both
    /// arrow flags are clear.
    /// </summary>
    private void shift_data(int direction)
    {	
        if (m_scrolling_left == true || m_scrolling_right == true)
            center_on_data_index(Array.IndexOf(m_data, SelectedClawData) - direction);
    }
    
    protected override void toggle_additional_input(bool available)
    {
        base.toggle_additional_input(available);
        
        m_widget_claw_display.InputEnabled = available;
    }
    
    /// <summary>
    /// Turns input off, plays the upgrade sound, then for each upgraded attribute launches one
    /// flyoff from the upgrade button to every attribute widget holding it, pausing m_flyoff_delay
    /// after each. A widget's particles are scheduled once, flyoff_duration after its first flyoff,
    /// even if several attributes map to it.
    /// </summary>
    private IEnumerator upgrade_coroutine(ClawAttribute[] upgraded_attributes)
    {
        disable_input(this);
        MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.ClawUpgrade);
        
        var flyoff_duration = MonoBehaviourSingleton<FlyoffManager>.Instance.get_flyoff_duration<FlyoffScreenUpgrade>(1);
        var widgets = new System.Collections.Generic.List<WidgetClawAttribute>();
        
        // Animate the attribute upgrades.
        foreach (var attribute in upgraded_attributes)
        {
            foreach (var widget in m_widgets_attributes)
            {
                if (widget.ClawAttribute == attribute)
                {
                    if (widgets.Contains(widget) == false)
                    {
                        widgets.Add(widget);
                        GameHelper.wait_to_call(widget, widget.show_particles, flyoff_duration);
                    }
                
                    var options = new Choreography.Options
                    {
                        bezier_options = new BezierPath.Options
                        {
                            start = m_display_upgrade.transform,
                            end = widget.FlyoffDestination,
                        },
                    };

                    var flyoff = MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoff<FlyoffScreenUpgrade>(options);
                    
                    flyoff.apply_theme(widget.Theme);
                    
                    yield return new WaitForSeconds(m_flyoff_delay);
                }
            }
        }
        
        // Below max level the rest of the flyoff time is waited out, e.g. a duration of 1.0 with
        // three attributes and a 0.2 delay waits 0.4 more; at max level the code goes straight to
        // the cost label and the wait for flyoffs below.
        if (SelectedClawData.Level != SelectedClawData.LevelLimit)
        {
            yield return new WaitForSeconds(flyoff_duration - upgraded_attributes.Length * m_flyoff_delay);
        }
        
        // Update the cost because it is likely changed.
        m_label_upgrade_cost.text = MonoBehaviourSingleton<ClawHelper>.Instance.get_upgrade_cost(SelectedClawData).ChangeAmount.ToString();
        m_button_upgrade.IsAvailable = true;
        
        // Labels and the max badge change only after every flyoff has finished, so the new level
        // appears once the animation is done.
        while (MonoBehaviourSingleton<FlyoffManager>.Instance.is_any_active() == true)
        {
            yield return new WaitForEndOfFrame();
        }
        
        set_text();

        // Show level and particles.
        if (m_display_max.gameObject.activeSelf == true)
        {
            // Removing before adding keeps exactly one subscription even if an earlier upgrade's
            // particles never completed.
            WidgetComplete.on_particles_complete_event -= on_widget_complete_particles_complete_listener;
            WidgetComplete.on_particles_complete_event += on_widget_complete_particles_complete_listener;
            
            m_display_max.play(false);
        }
        
        // Input stays off through every wait above and is turned back on only here.
        enable_input(this);
    }
    
    /// <summary>
    /// Centers the first active unviewed claw, in the same order as TransformClawNew; does nothing
    /// when none is left.
    /// </summary>
    public void view_new()
    {
        for (int i = 0; i < m_widgets.Length; ++i)
        {
            var widget = m_widgets[i] as WidgetClaw;
            
            if (widget.gameObject.activeSelf == true && widget.ClawData.Viewed == false)
            {
                m_center_on_child.CenterOn(widget.transform);
                break;
            }
        }
    }
}
