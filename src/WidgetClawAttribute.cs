/*
 * Draws one claw attribute as two sliders: the point limit behind the current points, both divided
 * by the helper's maximum point limit. Its icon and backgrounds are colored from the theme whose
 * bonus type matches the attribute. Setting ClawAttribute or calling refresh restyles the widget
 * and moves the sliders, either at once or through easing coroutines. show_particles instead plays
 * an impact: a tween, one particle system picked by point count, and a steady climb of the
 * progress slider. Each of these entry points stops all coroutines first, so only the latest
 * animation runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WidgetClawAttribute : MonoBehaviour
{
	#region Constants
	/// <summary>
	/// Gap below which update_slider snaps a slider onto its target, so that the easing, which
	/// covers only a fraction of the gap each step, finishes.
	/// </summary>
	private const float DELTA_THRESHOLD = 1E-3f;
	#endregion

	#region Classes
	[Serializable]
	public class VisualTheme
	{
		#region Exposed Attributes
		[SerializeField] private ClawBonusType m_claw_bonus_type;
		[SerializeField] private string m_icon_name;
		[SerializeField] private Color m_color = default(Color);
		[SerializeField] private Color m_color_flyoff_00 = default(Color);
		[SerializeField] private Color m_color_flyoff_01 = default(Color);
		[SerializeField] private Color m_color_flyoff_02 = default(Color);
		#endregion

		#region Properties
		public ClawBonusType ClawBonusType
		{
			get { return m_claw_bonus_type; }
		}

		public Color Color
		{
			get { return m_color; }
		}

		public Color ColorFlyoff00
		{
			get { return m_color_flyoff_00; }
		}

		public Color ColorFlyoff01
		{
			get { return m_color_flyoff_01; }
		}

		public Color ColorFlyoff02
		{
			get { return m_color_flyoff_02; }
		}

		public string IconName
		{
			get { return m_icon_name; }
		}
		#endregion

		#region Constructors
		public VisualTheme() { }

		/// <summary>
		/// Copies each field into a new instance, so themes copied by editor_copy_themes can be
		/// changed without touching the source array's objects.
		/// </summary>
		public VisualTheme(VisualTheme theme)
		{
			m_claw_bonus_type = theme.ClawBonusType;
			m_color = theme.Color;
			m_color_flyoff_00 = theme.ColorFlyoff00;
			m_color_flyoff_01 = theme.ColorFlyoff01;
			m_color_flyoff_02 = theme.ColorFlyoff02;
			m_icon_name = theme.IconName;
		}
		#endregion
	}
	#endregion

	#region Exposed Attributes
	[SerializeField] private VisualTheme[] m_themes;
	[SerializeField] private ClawAttribute m_attribute;
	[SerializeField] private WidgetIcon2D m_icon;
	[SerializeField] private UISlider m_slider_background;
	[SerializeField] private UISlider m_slider_progress;
	[SerializeField] private UISprite[] m_colored_backgrounds;
	[SerializeField] private Transform m_flyoff_destination;
	[SerializeField] private Transform m_flyoff_text_origin;
	[SerializeField] private UITweener m_impact_tween;
	[SerializeField] private float m_min_particle_time;
	[SerializeField] private float m_min_impact_time;
	[SerializeField] private float m_speed_refresh;
	[SerializeField] private float m_speed_upgrade;
	private float m_remaining_impact_time;
	private ParticleSystem[] m_impact_particles;
	private float m_remaining_particle_time;
	#endregion

	#region Properties
	public ClawAttribute ClawAttribute
	{
		get { return m_attribute; }
		set
		{
			m_attribute = value;
			// Passes false, so a new attribute animates the sliders instead of jumping them.
			refresh(false);
		}
	}

	public Transform FlyoffDestination
	{
		get { return m_flyoff_destination; }
	}

	public Transform FlyoffTextOrigin
	{
		get { return m_flyoff_text_origin; }
	}

	public VisualTheme Theme
	{
		get
		{
			// Returns the first theme whose bonus type matches the current attribute, or null when
			// none does.
			foreach (VisualTheme theme in m_themes)
			{
				if (m_attribute.ClawBonusType == theme.ClawBonusType)
				{
					return theme;
				}
			}
			return null;
		}
	}

	public VisualTheme[] Themes
	{
		get { return m_themes; }
	}
	#endregion

	#region Standard Methods
	private void Awake()
	{
		m_impact_particles = SortingHelper.get_sorted_component_list<ParticleSystem>(this, true);
	}
	#endregion

	#region Private Methods
	private IEnumerator particle_coroutine()
	{
		m_remaining_impact_time = m_min_impact_time;
		m_remaining_particle_time = m_min_particle_time;

		m_impact_tween.enabled = true;

		// Spreads points over the particle systems by integer division. For example, 5 points with
		// 3 systems gives (5 - 1) / 3 = 1, the second system. An index outside the array plays
		// none.
		int index = (m_attribute.Points - 1) / m_impact_particles.Length;
		if (GameHelper.is_index_valid(m_impact_particles, index))
		{
			ParticleSystem particles = m_impact_particles[index];
			NGUITools.SetActive(particles, true);
			particles.Play();
		}

		float target = (float)m_attribute.Points / (float)MonoBehaviourSingleton<ClawHelper>.Instance.AttributePointLimitMax;
		// Steps once per fixed update until both minimum times have run out and the progress
		// slider has reached the target. The slider rises linearly by m_speed_upgrade per step,
		// capped at the target.
		while (m_remaining_particle_time > 0.0f || m_remaining_impact_time > 0.0f || m_slider_progress.value < target)
		{
			m_slider_progress.value = Mathf.Min(m_slider_progress.value + m_speed_upgrade, target);

			m_remaining_impact_time -= Time.deltaTime;
			m_remaining_particle_time -= Time.deltaTime;

			if (m_remaining_impact_time < 0.0f && m_impact_tween.enabled)
			{
				m_impact_tween.enabled = false;
			}

			yield return new WaitForFixedUpdate();
		}

		m_slider_progress.value = target;
		m_impact_tween.enabled = false;

		// Particles are stopped here and deactivated one second later through wait_to_call.
		UIHelper.stop_particles(m_impact_particles, false);
		GameHelper.wait_to_call(this, () => 
		{
			NGUITools.SetActive(m_impact_particles, false);
		}, 1.0f, false);
	}
	#endregion

	#region Public Methods
	public void apply_theme()
	{
		m_icon.change_sprite(Theme.IconName, null);

		foreach (UISprite sprite in m_colored_backgrounds)
		{
			sprite.color = Theme.Color;
		}
	}

	public void editor_copy_themes(VisualTheme[] themes)
	{
		m_themes = new VisualTheme[themes.Length];

		for (int i = 0; i < themes.Length; ++i)
		{
			m_themes[i] = new VisualTheme(themes[i]);
		}

		apply_theme();
	}

	public void on_info_click()
	{
		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupClawAttribute>().show(this);
	}

	public void refresh(bool immediate = true)
	{
		// Cancels any impact or slider coroutine first, since either would otherwise keep writing
		// the same sliders.
		StopAllCoroutines();

		apply_theme();
		m_impact_tween.enabled = false;
		UIHelper.stop_particles(m_impact_particles, true);
		NGUITools.SetActive(m_impact_particles, false);

		update_display(immediate);
	}

	public void show_particles()
	{
		StopAllCoroutines();
		StartCoroutine(particle_coroutine());
	}

	protected void update_display(bool immediate)
	{
		float target_background = (float)m_attribute.PointLimit/ (float)MonoBehaviourSingleton<ClawHelper>.Instance.AttributePointLimitMax;
		float target_progress = (float)m_attribute.Points / (float)MonoBehaviourSingleton<ClawHelper>.Instance.AttributePointLimitMax;

		if (immediate)
		{
			m_slider_background.value = target_background;
			m_slider_progress.value = target_progress;
		}
		else
		{
			StartCoroutine(update_slider_coroutine(m_slider_background, target_background));
			StartCoroutine(update_slider_coroutine(m_slider_progress, target_progress));
		}
	}
	#endregion

	#region Local Methods
	private void update_slider(UISlider slider, float target, float speed)
	{
		float delta = target - slider.value;
		if (Mathf.Abs(delta) < DELTA_THRESHOLD)
		{
			slider.value = target;
		}
		else
		{
			// Moves by speed times the remaining gap, capped at the gap, so the slider eases out.
			// With value 0.2, target 0.8 and speed 0.1 it moves 0.06 to 0.26. A speed of 1 or more
			// lands on the target in one step.
			slider.value += Mathf.Sign(delta) * Mathf.Min(speed * Mathf.Abs(delta), Mathf.Abs(delta));
		}
	}

	#endregion

	#region Coroutines
	private IEnumerator update_slider_coroutine(UISlider slider, float target)
	{
		// Exact equality is reachable because update_slider assigns the target once the gap drops
		// below DELTA_THRESHOLD.
		while (slider.value != target)
		{
			yield return new WaitForFixedUpdate();
			update_slider(slider, target, m_speed_refresh);
		}
	}
	#endregion
}
