/*
 * Shows a prize line row with its prize slots and plays the animations when a prize is won.
 * populate<T> fills every slot and sends a flyoff of type T from the loot's screen position to the
 * new prize's slot; when it lands, on_flyoff_prize_finished_listener refreshes that slot, plays a
 * landing effect and raises on_flyoff_prize_finished_event. If the line was completed,
 * play_complete_choreography then flies copies of each slot's icon to the destination while the
 * slots count down, updates the level, and raises on_prize_line_choreography_finished_event. reset
 * removes leftover flyoffs and stops the effects.
 */
using UnityEngine;
using System.Collections;

public class WidgetPrizeLine : MonoBehaviour
{
	[SerializeField] FlyoffDepth m_flyoff_depth_prize = FlyoffDepth.TOP;
	[SerializeField] ParticleSystem m_prize_land_particle = null;
	[SerializeField] Transform m_flyoff_destination = null;
	[SerializeField] UILabel m_title = null;
	[SerializeField] UILabel m_level = null;
	[SerializeField] UILabel m_bonus_description = null;
	[SerializeField] UILabel m_complete_label = null;
	[SerializeField] GameObject m_complete_choreography = null;
	[SerializeField] GameObject m_complete_banner = null;
	[SerializeField] UITweener[] m_complete_size_tweens = null;
	[SerializeField] UITweener m_complete_glow_land = null;
	[SerializeField] UITweener m_complete_glow_level = null;
	[SerializeField] UISprite m_max_level = null;

	private WidgetPrize m_widget_active = null;
	private WidgetPrize[] m_widgets_prize = null;
	private bool m_prize_line_completed = false;
	private bool m_is_completed_playing = false;

	private UITweener[] m_max_level_tweens = null;
	private Choreography[] m_complete_flyoffs = null;
	private UITweener[] m_complete_banner_tweens = null;
	private PrizeLine m_prize_line = null;

	public WidgetPrize ActiveSlot { get { return m_widget_active; } }

	public static event System.Action<WidgetPrizeLine> on_flyoff_prize_finished_event = delegate {};
	public static event System.Action<WidgetPrizeLine> on_prize_line_choreography_finished_event = delegate {};

	private void Awake()
	{
		// Slots and completion flyoff templates are both sorted, and the coroutine uses template i
		// for slot i, so their orders must match.
		m_widgets_prize = SortingHelper.get_sorted_component_list<WidgetPrize>(gameObject, true);

		m_max_level_tweens = m_max_level.GetComponents<UITweener>();
		m_complete_flyoffs = SortingHelper.get_sorted_component_list<Choreography>(m_complete_choreography, true);
		m_complete_banner_tweens = m_complete_banner.GetComponents<UITweener>();
	}

    void on_choreography_complete()
    {
		m_prize_line_completed = false;
		m_is_completed_playing = false;
		on_prize_line_choreography_finished_event(this);
    }

	private void on_complete_icon_bezier_finished_listener()
	{
		m_complete_glow_land.ResetToBeginning();
		m_complete_glow_land.PlayForward();
	}

	protected virtual void on_flyoff_prize_finished_listener()
	{
		// Repopulates without the -1 count offset, so the landed prize now shows in the count and
		// icon; a completed line keeps the slot pending for its countdown.
		m_widget_active.populate(m_widget_active.Prize, m_prize_line_completed, 0, false);

		// With a top-depth flyoff and a screen open, the landing particle is skipped.
		if (m_flyoff_depth_prize == FlyoffDepth.TOP && MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active())
		{
			m_prize_land_particle.gameObject.SetActive(false);
		}
		else
		{
			m_prize_land_particle.transform.position = m_widget_active.Icon.Center.position;
			m_prize_land_particle.gameObject.SetActive(true);
			m_prize_land_particle.Play();
		}

		if (m_prize_line_completed)
		{
			UIHelper.play_tweens(m_complete_banner_tweens, true, true);
            MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.PrizeLineComplete);
		}

        on_flyoff_prize_finished_event(this);
	}

	public void play_complete_choreography()
	{
		StartCoroutine(prize_line_complete_coroutine());
	}

    public virtual void populate<T>(LootEventData loot_event_data, bool prize_line_completed) where T : FlyoffBase
	{
		LootPrize prize = loot_event_data.loot as LootPrize;

		if (prize != null)
		{
			// Stops the completion coroutine and any countdowns started by it before the row is
			// rebuilt.
			StopAllCoroutines();

			m_prize_line_completed = prize_line_completed;
			m_prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(prize.MachineType, prize.PrizeLineType);

			m_bonus_description.text = StringDefinitions.build_description(m_prize_line.BonusType);
			m_title.text = m_prize_line.DisplayName;

			// first populate existing prizes so that their 'count' labels start at the right values
			System.Collections.Generic.List<LootPrize> prizes = MonoBehaviourSingleton<PrizeManager>.Instance.get_current_prizes(m_prize_line.PrizeLineType, SortType.Weight);
			for (int i = 0; i < m_widgets_prize.Length; i++)
			{
				// The new prize is found by UniqueID and shown one short with a count_delta of -1
				// until its flyoff lands.
				bool is_new_prize = i < prizes.Count && prizes[i].UniqueID == prize.UniqueID;
				m_widgets_prize[i].populate(i < prizes.Count ? prizes[i] : null, prize_line_completed, is_new_prize ? -1 : 0);

				// then start the flyoff choreography on the new prize
				if (is_new_prize)
				{
					m_widget_active = m_widgets_prize[i];

					// On a level-1 line whose previous threshold was 1, the icon is hidden until
					// the flyoff reaches it.
					if (prize_line_completed && prize.PrizeLineLevel == 1 && prize.PreviousBonusLevelThreshold == 1)
						m_widget_active.Icon.Sprite.enabled = false;

					BezierPath.Options bezier_options = new BezierPath.Options();
					bezier_options.start = loot_event_data.screen_position;
					bezier_options.end = m_widgets_prize[i].Icon.transform;
					// The end moves with the slot icon, so the flyoff still lands on it if the row
					// shifts.
					bezier_options.end_moves = true;
					bezier_options.on_finished_event += on_flyoff_prize_finished_listener;

					Choreography.Options options = new Choreography.Options();
					options.sprite_name = m_widgets_prize[i].Icon.Sprite.spriteName;
					options.atlas = m_widgets_prize[i].Icon.Sprite.atlas;
					options.bezier_options = bezier_options;

					MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoff<T>(options);
				}
			}

			// if the line is completed, play some flair animations
			if (prize_line_completed)
			{
				UIHelper.play_tweens(m_complete_size_tweens, true, true);
				NGUITools.SetActive(m_max_level,       false);
				NGUITools.SetActive(m_complete_label,  true);
                // The bonus description shows alongside the complete label only if they have
                // different parents; the coroutine reverses this when it finishes.
                NGUITools.SetActive(m_bonus_description, m_complete_label.transform.parent != m_bonus_description.transform.parent); 
				// Shows one level less than the line's current level; the completion coroutine
				// later shows the real level.
				m_level.text                         = (m_prize_line.Level - 1).ToString();
			}
			else
			{
				NGUITools.SetActive(m_max_level, m_prize_line.IsMaxed);
				UIHelper.reset_tweens(m_complete_size_tweens);
				m_level.text = m_prize_line.Level.ToString();
			}
		}
	}

	private IEnumerator prize_line_complete_coroutine()
	{
		Choreography final_flyoff = null;

		// trigger the completion animations on existing prize icons and rear them towards the score
		if (!m_is_completed_playing)
		{
			m_is_completed_playing = true;

			for (int i = 0; i < m_widgets_prize.Length; i++)
			{
				// Each slot counts down while one icon copy per previous threshold unit flies off
				// at the same interval, so the label drops once per departing icon.
				m_widgets_prize[i].play_countdown();

				for (int j = 0; j < m_widgets_prize[i].Prize.PreviousBonusLevelThreshold; j++)
				{
					Choreography new_flyoff = GameHelper.clone(m_complete_flyoffs[i]);

					Choreography.Options options                = new Choreography.Options();
					options.sprite_name                         = m_widgets_prize[i].Icon.Sprite.spriteName;
                    options.atlas                               = m_widgets_prize[i].Icon.Sprite.atlas;
					options.bezier_options.start                = m_widgets_prize[i].Icon.Center;
					options.bezier_options.end                  = m_flyoff_destination.transform;
					options.bezier_options.on_finished_event += on_complete_icon_bezier_finished_listener;
					options.sub_options                         = new Choreography.Options[]{ new Choreography.Options() { choreography_origin = m_widgets_prize[i].Icon.transform } };
					// The clone destroys itself on finishing, which makes final_flyoff compare
					// equal to null and ends the wait below.
					options.destroy_on_finish                   = true;

					new_flyoff.play(options);

					if (i == (m_widgets_prize.Length - 1) && j == m_widgets_prize[i].Prize.PreviousBonusLevelThreshold - 1)
						final_flyoff = new_flyoff;

					float interval = m_widgets_prize[i].CountdownInterval / Mathf.Max(1, m_prize_line.Level);
					yield return new WaitForSeconds(interval);
				}
			}
		}

		// wait for the last flyoff to finish
		while (final_flyoff != null)
			yield return new WaitForFixedUpdate();

		m_level.text = m_prize_line.Level.ToString();
		m_complete_glow_level.ResetToBeginning();
		m_complete_glow_level.PlayForward();
        NGUITools.SetActive(m_complete_label, m_complete_label.transform.parent != m_bonus_description.transform.parent); 
		NGUITools.SetActive(m_bonus_description, true);

		// start the max animation on both icon and bar if the line is now maxed
		if (m_prize_line.IsMaxed)
		{
			NGUITools.SetActive(m_max_level, true);
			UITweener final_tween = UIHelper.play_tweens(m_max_level_tweens, true, true);

			// Completion is raised only after the last max tween's delay plus duration.
			GameHelper.wait_to_call(this, on_choreography_complete, final_tween.duration + final_tween.delay);
		}
		else
		{
			on_choreography_complete();
		}
	}

	public void reset()
	{
		UIHelper.play_tweens(m_complete_banner_tweens, false);
		m_prize_land_particle.Stop();
		m_prize_land_particle.gameObject.SetActive(false);

		// get rid of any leftover flyoffs to prevent duplicates
		Choreography[] flyoffs = SortingHelper.get_sorted_component_list<Choreography>(m_complete_choreography, false);
		foreach (Choreography flyoff in flyoffs)
			Destroy(flyoff.gameObject);
	}
}
