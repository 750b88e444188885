/*
 * Runs a watch-a-video reward loop in which each video adds points, scaled by a multiplier, toward
 * a premium currency grant. on_watch_click hides the popup and requests a video redirect, and
 * on_web_redirect_complete shows it again and calls add_points. add_points starts
 * update_progress_coroutine, which plays flyoffs, fills the points and bonus sliders, and runs
 * reward_coroutine each time a slider fills. It then raises the multiplier and calls refresh.
 * refresh lays out the multiplier display and, when the multiplier is above 1, starts a countdown
 * that lowers it again.
 */
using UnityEngine;
using System.Collections;

public class PopupWatchVideos : PopupBase
{
	private const float DELTA_THRESHOLD = 0.001f;

	[SerializeField] private GameObject m_display_get_started;
	[SerializeField] private GameObject m_display_in_progress;
	[SerializeField] private GameObject m_display_button;
	[SerializeField] private GameObject[] m_displays_multiplier;
	[SerializeField] private UITweener m_impact_tween;
	[SerializeField] private ParticleSystem m_particle_system_slider;
	[SerializeField] private Transform m_flyoff_destination_points;
	[SerializeField] private Transform m_flyoff_destination_points_bonus;
	[SerializeField] private Transform m_flyoff_origin_currency_premium;
	[SerializeField] private UILabel m_label_amount;
	[SerializeField] private UILabel m_label_progress;
	[SerializeField] private UISlider m_slider_points;
	[SerializeField] private UISlider m_slider_bonus;
	[SerializeField] private UISlider m_slider_timer;
	[SerializeField] private float m_flyoff_points_delay;
	[SerializeField] private float m_speed_slider;
	[SerializeField] private float m_time_out;
	[SerializeField] private int m_base_points;
	[SerializeField] private int m_points_per_currency_premium;

	/// <summary>
	/// Captured when a video is requested, so the award uses the click-time multiplier even if the
	/// countdown lowers m_current_multiplier while the video plays.
	/// </summary>
	private int m_pre_request_multiplier = 1;
	private int m_current_multiplier = 1;
	/// <summary>
	/// The whole award is added here at once; the sliders only catch up visually, and
	/// reward_coroutine takes off m_points_per_currency_premium per grant.
	/// </summary>
	private int m_current_points;
	private float m_remaining_multiplier_time;

	private MonoBehaviour m_timer_object;

	private void add_points()
	{
		// Ends any running countdown so it cannot lower the multiplier during the award animation;
		// the refresh at the end of update_progress_coroutine restarts it with a full m_time_out.
		m_timer_object.StopAllCoroutines();
		m_current_multiplier = m_pre_request_multiplier;
		m_current_points += m_current_multiplier * m_base_points;
		m_remaining_multiplier_time = m_time_out;
		StartCoroutine(update_progress_coroutine());
	}

	protected override void Awake()
	{
		base.Awake();
		// The countdown runs on this separate object so add_points can halt it with
		// StopAllCoroutines without stopping this popup's own animation coroutines.
		m_timer_object = GameHelper.add_child<MonoBehaviour>(MonoBehaviourSingleton<PopupManager>.Instance, "PopupWatchVideos::TimerObject");
		reset_system();
	}

	/// <summary>
	/// Simulates future videos with the multiplier rising by one each time. With base 10, 100
	/// points per grant, 0 points and multiplier 1, the totals are 10, 30, 60 and 100, so the
	/// result is 4. It returns 0 when the points already meet the threshold.
	/// </summary>
	private int count_num_to_watch()
	{
		int result = 0;
		int points = m_current_points;
		int multiplier = m_current_multiplier;
		while (points < m_points_per_currency_premium)
		{
			points += multiplier * m_base_points;
			result++;
			multiplier++;
		}
		return result;
	}

	private IEnumerator flyoff_points_coroutine(int amount, bool bonus)
	{
		// Spawns amount flyoffs one after another, each after m_flyoff_points_delay, from the
		// button to the plain or bonus destination.
		for (int i = 0; i < amount; i++)
		{
			yield return new WaitForSeconds(m_flyoff_points_delay);
			BezierPath.Options path_options = new BezierPath.Options();
			path_options.start = m_display_button.transform;
			path_options.end = ((!bonus) ? m_flyoff_destination_points : m_flyoff_destination_points_bonus);
			path_options.end_moves = true;
			BezierPath.Options bezier_options = path_options;
			Choreography.Options options = new Choreography.Options();
			options.bezier_options = bezier_options;
			Choreography.Options choreography_options = options;
			if (!bonus)
			{
				MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoff<FlyoffPopupPoints>(choreography_options);
			}
			else
			{
				MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoff<FlyoffPopupPointsBonus>(choreography_options);
			}
		}
	}

	public void on_dismiss_click()
	{
		dismiss();
	}

	protected override void on_show_start()
	{
		base.on_show_start();
		refresh();
	}

	public void on_watch_click()
	{
		if (!AdSystem.is_ad_system_is_busy())
		{
			dismiss();
			m_pre_request_multiplier = m_current_multiplier;
			MonoBehaviourSingleton<PopupManager>.Instance.web_redirect(this, WebRedirectDestination.VideoProvider, WebRedirectSource.FreeCurrencyPremium);
		}
	}

	public override bool on_web_redirect_complete(int points)
	{
		// Non-positive results leave the popup hidden, award nothing and return false.
		if (points <= 0)
		{
			return false;
		}
		show();
		add_points();
		return true;
	}

	private void refresh()
	{
		NGUITools.SetActive(m_display_get_started, m_current_multiplier == 0);
		NGUITools.SetActive(m_display_in_progress, m_current_multiplier != 0);
		int num_to_watch = count_num_to_watch();
		// Any count of 1 or less uses the singular text, including 0.
		m_label_progress.text = ((num_to_watch > 1) ? string.Format("{0} videos to go!", num_to_watch.ToString()) : "1 video to go!");
		m_label_amount.text = StringDefinitions.build_string(PlayerResourceType.CurrencyPremium, ABVariables.VIDEO_CURRENCY_PREMIUM_REWARD_AMOUNT.Value, 0);
		for (int i = 0; i < m_displays_multiplier.Length; i++)
		{
			NGUITools.SetActive(m_displays_multiplier[i], false);
		}
		// The multiplier indexes this array directly, so update_progress_coroutine caps it at
		// Length - 1. The button is then moved under the active display, which is where flyoffs
		// start from.
		NGUITools.SetActive(m_displays_multiplier[m_current_multiplier], true);
		m_display_button.transform.parent = m_displays_multiplier[m_current_multiplier].transform;
		GameHelper.reset_locals(m_display_button.transform);
		if (m_current_multiplier > 1)
		{
			m_timer_object.StartCoroutine(time_out_coroutine());
		}
	}

	private void reset_system()
	{
		m_remaining_multiplier_time = 0f;
		m_pre_request_multiplier = 1;
		m_current_multiplier = 1;
		m_current_points = 0;
		m_slider_points.value = 0f;
		m_slider_bonus.value = 0f;
		m_slider_timer.value = 0f;
	}

	private IEnumerator reward_coroutine()
	{
		int amount = ABVariables.VIDEO_CURRENCY_PREMIUM_REWARD_AMOUNT.Value;
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.CurrencyPremium, amount, PlayerResourceSource.AdVideo);
		float delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_popup_resource_flyoffs(this, PlayerResourceType.CurrencyPremium, amount, 0f, m_flyoff_origin_currency_premium, 1);
		yield return new WaitForSeconds(delay);
		// One grant's worth of points is deducted and both sliders are emptied only after the
		// delay returned for the currency flyoffs.
		m_current_points -= m_points_per_currency_premium;
		m_slider_points.value = 0f;
		m_slider_bonus.value = 0f;
	}

	private IEnumerator time_out_coroutine()
	{
		NGUITools.SetActive(m_slider_timer, true);
		m_slider_timer.value = 1f;
		while (m_remaining_multiplier_time > 0f)
		{
			m_remaining_multiplier_time -= Time.deltaTime;
			m_slider_timer.value = m_remaining_multiplier_time / m_time_out;
			yield return new WaitForFixedUpdate();
		}
		// m_remaining_multiplier_time stays at or below zero until add_points resets it. So while
		// the multiplier is still above 1, the countdown that refresh starts skips its loop and
		// steps down again, dropping the multiplier to 1 in the same frame.
		m_current_multiplier = Mathf.Max(1, m_current_multiplier - 1);
		NGUITools.SetActive(m_slider_timer, false);
		refresh();
		yield return null;
	}

	private IEnumerator update_progress_coroutine()
	{
		disable_input(this);
		NGUITools.SetActive(m_slider_timer, false);
		float flyoff_duration = MonoBehaviourSingleton<FlyoffManager>.Instance.get_flyoff_duration<FlyoffPopupPoints>(1);
		StartCoroutine(flyoff_points_coroutine(m_base_points, false));
		yield return new WaitForSeconds(flyoff_duration);
		m_particle_system_slider.Play();
		// Slider values are fractions of a grant. With base 10, 100 per grant and the slider at
		// 0.95, the target is 1.05 and the remainder 0.05: the slider fills, reward_coroutine
		// empties it, and it refills to 0.05.
		float target = m_slider_points.value + (float)m_base_points / (float)m_points_per_currency_premium;
		float remainder = Mathf.Max(0f, target - 1f);
		yield return StartCoroutine(update_slider_coroutine(m_slider_points, target));
		if (!(target < 1f))
		{
			yield return StartCoroutine(reward_coroutine());
			yield return StartCoroutine(update_slider_coroutine(m_slider_points, remainder));
		}
		// Bonus points come from the multiplier beyond 1; multiplier 3 with base 10 gives 20. The
		// bonus slider starts where the points slider stands.
		int bonus_points = (m_current_multiplier - 1) * m_base_points;
		if (bonus_points > 0)
		{
			m_slider_bonus.value = m_slider_points.value;
			StartCoroutine(flyoff_points_coroutine(bonus_points, true));
			yield return new WaitForSeconds(flyoff_duration);
			target = m_slider_points.value + (float)bonus_points / (float)m_points_per_currency_premium;
			remainder = Mathf.Max(0f, target - 1f);
			yield return StartCoroutine(update_slider_coroutine(m_slider_bonus, target));
			if (!(target < 1f))
			{
				yield return StartCoroutine(reward_coroutine());
				yield return StartCoroutine(update_slider_coroutine(m_slider_bonus, remainder));
				// After a bonus grant, the points slider is raised to the bonus slider's leftover
				// so both show the same fill.
				yield return StartCoroutine(update_slider_coroutine(m_slider_points, m_slider_bonus.value));
			}
		}
		m_current_multiplier = Mathf.Min(m_current_multiplier + 1, m_displays_multiplier.Length - 1);
		m_particle_system_slider.Stop();
		enable_input(this);
		refresh();
	}

	private IEnumerator update_slider_coroutine(UISlider slider, float target)
	{
		// Moves only upward by m_speed_slider per fixed update. A slider already at the target
		// returns at once, and overflow above 1 is left to the caller's remainder pass.
		target = Mathf.Min(target, 1f);
		m_impact_tween.enabled = true;
		while (slider.value < target)
		{
			yield return new WaitForFixedUpdate();
			slider.value = Mathf.Min(slider.value + m_speed_slider, target);
		}
		m_impact_tween.enabled = false;
	}
}
