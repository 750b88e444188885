/*
 * Shows one player resource, such as XP, as a label that eases from its old value to the new one
 * when the resource changes. on_resource_changed_listener receives each change and either snaps
 * the label (update_display with immediate) or starts change_display_coroutine, which steps
 * DisplayValue toward the target every fixed update and calls set_widgets to redraw. Gains from
 * level-up rewards, login and ads add a pause request, which holds the count still until unpause
 * is called. pull_to_foreground and restore_parent move the widget between its own parent and a
 * foreground panel.
 */
using UnityEngine;
using System.Collections;

public class WidgetPlayerResource : MonoBehaviour
{	
	[SerializeField] PlayerResourceType m_resource_type;
	[SerializeField] GameObject m_display_max = null;
	[SerializeField] Transform m_widget_reward_attach = null;
	[SerializeField] UIPanel m_panel_foreground = null;
	[SerializeField] Transform m_flyoff_destination = null;
	[SerializeField] Transform m_flyoff_text_origin = null;
	[SerializeField] UITweener m_impact_tween = null;
	[SerializeField] ParticleSystem[] m_impact_particles = null;
	[SerializeField] UISlider m_progress_slider = null;
	[SerializeField] UILabel m_label = null;
	[SerializeField] UILabel m_label_level = null;
	/// <summary>
	/// Fraction of the remaining gap closed on each fixed update while the displayed value eases
	/// toward the target.
	/// </summary>
	[SerializeField] float m_frame_delta = 0f;
	[SerializeField] float m_min_particle_time = 0f;
	[SerializeField] float m_min_impact_time = 0f;
	/// <summary>
	/// Size the float counter may reach before it is folded into the integer base.
	/// </summary>
	private const float FLOAT_CLAMP = 100000f;

	private Transform m_transform = null;
	private WidgetRewardIcon m_widget_reward = null;
	private float m_remaining_particle_time = 0f;
	private float m_remaining_impact_time = 0f;
	/// <summary>
	/// The displayed value is m_display_value_base plus the rounded m_display_value_counter, so
	/// large totals keep integer precision while the animated part stays a float.
	/// </summary>
	private int m_display_value_target = 0;
	private int m_display_value_base = 0;
	private float m_display_value_counter = 0;
	private bool m_display_updating = false;
	/// <summary>
	/// Count of outstanding pause calls; unpause decrements it and it never drops below zero.
	/// </summary>
	private int m_pause_requests = 0;
	/// <summary>
	/// Collected including inactive children so that every widget can be told when the parent
	/// changes.
	/// </summary>
	private UIWidget[] m_widgets = null;
	private Transform m_parent = null;

	/// <summary>
	/// Setting DisplayValue snaps the base to the value, clears the counter and ends any running
	/// animation.
	/// </summary>
	public int DisplayValue { get { return m_display_value_base + Mathf.RoundToInt(m_display_value_counter); } private set { m_display_value_base = value; m_display_value_counter = 0; m_display_updating = false; } }
	public Transform FlyoffDestination { get { return m_flyoff_destination; } }
	public Transform FlyoffTextOrigin { get { return m_flyoff_text_origin; } }
	public bool Paused { get { return m_pause_requests > 0; } }
	public PlayerResourceType ResourceType { get { return m_resource_type; } }

	private void Awake()
	{
		m_transform = transform;
		m_parent = m_transform.parent;
		m_widgets = GetComponentsInChildren<UIWidget>(true);

		PlayerResource.on_resource_changed_event += on_resource_changed_listener;
		SaveSystem.on_load_game_state_finished_event += on_load_game_state_finished_listener;
	}

	private void OnDestroy()
	{
		PlayerResource.on_resource_changed_event -= on_resource_changed_listener;
		SaveSystem.on_load_game_state_finished_event -= on_load_game_state_finished_listener;
	}

	private IEnumerator change_display_coroutine(int new_value)
	{
		// A second change arriving mid-animation only moves the target; the coroutine already
		// running picks it up and this call ends at once.
		m_display_value_target = new_value;

		if (!m_display_updating)
		{
			m_display_updating = true;
			m_remaining_impact_time = m_min_impact_time;
			m_remaining_particle_time = m_min_particle_time;

			// update the visible value until it matches the target value
			while (m_display_updating)
			{
				yield return new WaitForFixedUpdate();

				if (!Paused)
				{
					if (DisplayValue == m_display_value_target)
					{
						// Reaching the target goes through the setter, which clears
						// m_display_updating and ends the loop; set_widgets then shows the
						// manager's real amount.
						DisplayValue = m_display_value_target;
					}
					else
					{
						int delta = m_display_value_target - DisplayValue;

						// switch to adding/subtracting single-digit float values at a time,
						// because the displayed value may be straying from the actual value
						m_display_value_counter += Mathf.Sign(delta) * Mathf.Min(m_frame_delta * Mathf.Abs(delta), Mathf.Abs(delta));

						// if the value exceeds a certain width, move it down as a whole number
						// because applying changes to a floating-point number that big will yield sketchy results
						if (m_display_value_counter > FLOAT_CLAMP)
						{
							// Folding the counter into the base also clears m_display_updating
							// through the setter, so the next line turns it back on to keep
							// animating.
							DisplayValue = DisplayValue;
							m_display_updating = true;
						}
					}					

					set_widgets();
				}
			}

			// After the value settles, keep counting down the minimum impact and particle times,
			// then turn off the particles and rewind the impact tween.
			do
			{
				m_remaining_particle_time -= Time.deltaTime;
				if (m_remaining_particle_time <= 0)
					NGUITools.SetActive(m_impact_particles, false);

				m_remaining_impact_time -= Time.deltaTime;
				if (m_remaining_impact_time <= 0 && m_impact_tween.enabled)
				{
					m_impact_tween.ResetToBeginning();
					m_impact_tween.enabled = false;
				}

				yield return new WaitForFixedUpdate();
			}
			while (m_remaining_particle_time > 0 || m_remaining_impact_time > 0);
		}
	}

    void on_load_game_state_finished_listener(bool success)
    {
        refresh();
    }

	private void on_resource_changed_listener(PlayerResourceType type, int amount, int delta, PlayerResourceSource source)
	{
		// Coroutines cannot run on an inactive object; changes missed while hidden are caught up
		// by OnEnable.
		if (gameObject.activeInHierarchy && m_resource_type == type)
		{
			update_display(amount, false);

			if (delta < 0)
			{
				Choreography.Options options = new Choreography.Options();
				options.choreography_origin = m_flyoff_text_origin;
				options.text = StringDefinitions.build_string(m_resource_type, delta, -1);
				options.bezier_options.end = m_flyoff_text_origin;
				MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoff<FlyoffTextDown>(options);

				NGUITools.SetActive(m_impact_particles, false);
			}


            // Requests a pause only when none is pending, so one change adds at most one request.
            if (!Paused)
            {
				switch (source)
				{
					case PlayerResourceSource.LevelUpReward:
					case PlayerResourceSource.Login:
					case PlayerResourceSource.AdOfferWall:
					case PlayerResourceSource.AdVideo:
						pause();
						break;
				}
			}
		}
	}

	private void OnEnable()
	{
		NGUITools.SetActive(m_impact_particles, false);
		m_impact_tween.ResetToBeginning();
		m_impact_tween.enabled = false;
		// Snaps straight to the current amount, since changes made while disabled were ignored.
		update_display(MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(m_resource_type), true);
	}

	public void pause(float pull_delay = -1)
	{
		m_pause_requests = Mathf.Max(0, m_pause_requests + 1);

		// A positive delay also schedules the move to the foreground panel; the default -1 skips
		// it.
		if (pull_delay > 0f)
			GameHelper.wait_to_call(this, pull_to_foreground, pull_delay);
	}

    public void pull_to_foreground()
    {
        if (m_transform.parent != m_panel_foreground.transform)
        {
            m_transform.parent = m_panel_foreground.transform;
            // NGUI widgets must be told their parent changed so they attach to the new panel.
            foreach (UIWidget widget in m_widgets)
                widget.ParentHasChanged();
        }
    }

	public void refresh()
	{
		update_display(MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(m_resource_type), true);
	}

    public void restore_parent()
    {
        if (m_transform.parent != m_parent)
        {
            m_transform.parent = m_parent;
            foreach (UIWidget widget in m_widgets)
                widget.ParentHasChanged();
        }
    }

	private void set_widgets()
	{
		if (m_display_updating)
		{
			m_label.text = DisplayValue.ToString("N0");
			m_impact_tween.enabled = MonoBehaviourSingleton<FlyoffManager>.Instance.is_any_active(m_resource_type);

			// only trigger the particle effect when gaining resources
			if (m_remaining_particle_time == m_min_particle_time && m_display_value_target > DisplayValue && m_impact_particles.Length > 0 && !m_impact_particles[0].gameObject.activeSelf)
				NGUITools.SetActive(m_impact_particles, true);

			m_remaining_particle_time -= Time.deltaTime;
			m_remaining_impact_time -= Time.deltaTime;
		}
		else
		{
			m_label.text = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(m_resource_type).ToString("N0");
			NGUITools.SetActive(m_display_max, MonoBehaviourSingleton<PlayerResourceManager>.Instance.is_amount_maxed(m_resource_type));
		}

		if (m_resource_type == PlayerResourceType.XP)
		{
			set_xp();
		}
	}

	private void set_xp()
	{
		int xp = m_display_updating ? DisplayValue : MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.XP);
		int level                   = MonoBehaviourSingleton<Player>.Instance.get_level_from_total_xp(xp);
		string str                  = level.ToString("N0");

		if (m_label_level.text != str)
		{
			if (m_widget_reward == null)
			{
				// The reward icon is created the first time the level label changes, and the
				// widget list is refreshed so the new icon's widgets are included when
				// reparenting.
				m_widget_reward = UIPrefabReferences.instantiate<WidgetRewardIcon>(m_widget_reward_attach);
                m_widgets = GetComponentsInChildren<UIWidget>(true);
			}

			WidgetRewardIcon.Options options = new WidgetRewardIcon.Options();
			// Shows the reward for the next level, not the level just reached.
			options.reward = MonoBehaviourSingleton<LevelRewardManager>.Instance.get_reward(level + 1);
			m_widget_reward.popuplate(options);
		}

		m_label_level.text                                           = str;
		m_progress_slider.value                                      = MonoBehaviourSingleton<Player>.Instance.get_progress_from_xp(Mathf.FloorToInt(xp));
		// At the level cap the max marker replaces the reward icon.
		NGUITools.SetActive(m_widget_reward,  !MonoBehaviourSingleton<Player>.Instance.IsAtLevelCap);
		NGUITools.SetActive(m_display_max,     MonoBehaviourSingleton<Player>.Instance.IsAtLevelCap);
	}

	public void unpause()
	{
		m_pause_requests = Mathf.Max(0, m_pause_requests - 1);
	}

	private void update_display(int new_value, bool immediate)
	{
		if (immediate)
		{
			DisplayValue = new_value;
			set_widgets();
		}
		else
		{
			StartCoroutine(change_display_coroutine(new_value));
		}
	}
}
