/*
 * Shows one prize slot, with icon, name, rarity, a "count/threshold" label and a completion mark.
 * populate fills it from a LootPrize; a slot marked pending starts its count above the real count,
 * and play_countdown later steps the label down to the real value. on_prizes_sold_listener
 * refreshes the label and icon when this slot's prize is sold.
 */
using UnityEngine;
using System.Collections;

public class WidgetPrize : MonoBehaviour
{
	[SerializeField] WidgetIcon2D m_icon               = null;
	[SerializeField] WidgetComplete m_complete         = null;
	[SerializeField] WidgetRarity m_rarity             = null;
	[SerializeField] UILabel m_name_label              = null;
	[SerializeField] UILabel m_count_label             = null;
	[SerializeField] float m_countdown_interval = 0f;

	private int m_display_count = 0;
	private int m_display_threshold = 0;
	private bool m_pending_countdown = false;

	public float CountdownInterval { get { return m_countdown_interval; } }
	public WidgetIcon2D Icon { get { return m_icon; } }
	public LootPrize Prize { get; private set; }

	private void Awake()
	{
		LootPrize.on_prizes_sold_event += on_prizes_sold_listener;
	}

	private void OnDestroy()
	{
		LootPrize.on_prizes_sold_event -= on_prizes_sold_listener;
	}

	private IEnumerator countdown_coroutine(float delay)
	{
		yield return new WaitForSeconds(delay);

		// The step interval shrinks with the prize line level: an interval of 0.5 at level 4 gives
		// 0.125 seconds per step. Levels below 1 count as 1.
		float interval = m_countdown_interval / Mathf.Max(1, MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(Prize.MachineType, Prize.PrizeLineType).Level);

		// Shows each count from the starting value down to one above the real count, then the
		// final call below shows the real count against the new threshold.
		while (m_display_count > Prize.PrizeCount)
		{
			set_count_label();
			m_display_count--;
			yield return new WaitForSeconds(interval);
		}

		m_pending_countdown = false;
		set_count_label(Prize.PrizeCount, Prize.CurrentBonusLevelThreshold);
	}

	public void debug_unveil()
	{
		if (Prize != null)
			m_icon.Sprite.enabled = true;
	}

	public void on_header_click()
	{
		if (Prize != null && m_icon.Sprite.enabled)
			MonoBehaviourSingleton<SoundManager>.Instance.play_prize_sound(Prize.UniqueID);
	}

    void on_prizes_sold_listener(LootPrize prize, int count)
    {
        if (prize == Prize)
		{
            if (m_count_label != null)
                set_count_label(Prize.PrizeCount, Prize.CurrentBonusLevelThreshold);
			if (m_icon != null)
				m_icon.Sprite.enabled = Prize.PrizeLineLevel > 0 || Prize.PrizeCount > 0;
		}
    }

	public void on_slot_click()
	{
		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupPrizeInfo>().show(this.Prize);
	}

	public void play_countdown(float delay = 0f)
	{
		StartCoroutine(countdown_coroutine(delay));
	}

	public void populate(LootPrize prize, bool pending_countdown = false, int count_delta = 0, bool instant_checkmark = true)
	{
		Prize = prize;

		if (Prize == null)
		{
			NGUITools.SetActive(gameObject, false);
		}
		else
		{
			NGUITools.SetActive(gameObject, true);

			if (m_name_label != null)
				m_name_label.text = Prize.DisplayName;

			if (m_icon != null)
			{
                m_icon.change_sprite(Prize);
				// The icon stays hidden while the line is at level 0 and the prize has no copies
				// yet; a count_delta of -1 keeps a just-won first copy hidden until its flyoff
				// lands.
				m_icon.Sprite.enabled = Prize.PrizeLineLevel > 0 || (Prize.PrizeCount + count_delta) > 0;
			}

			if (m_rarity != null)
				m_rarity.set_rarity(Prize.Rarity);

			if (m_count_label != null)
			{
				NGUITools.SetActive(m_count_label, true);

				m_pending_countdown  = pending_countdown;
				// A pending slot starts at its real count plus the previous threshold, e.g. count
				// 1 and threshold 5 show 6/5, so play_countdown can run it back to 1.
				m_display_count      = Prize.PrizeCount + (m_pending_countdown ? Prize.PreviousBonusLevelThreshold : 0) + count_delta;
				m_display_threshold  = m_pending_countdown ? Prize.PreviousBonusLevelThreshold : Prize.CurrentBonusLevelThreshold;

				set_count_label();
			}

			if (m_complete != null)
			{
				NGUITools.SetActive(m_complete, false);

				// if it's maxed already or will be maxed soon, play the 'complete' animation on the icon
				if (!m_pending_countdown && ((Prize.PrizeCount + count_delta) >= Prize.CurrentBonusLevelThreshold))
				{
					// The checkmark plays instantly unless instant_checkmark is false and the
					// count sits exactly on the threshold, the case where it has just been
					// reached.
					m_complete.play(instant_checkmark || Prize.PrizeCount > Prize.CurrentBonusLevelThreshold);
					NGUITools.SetActive(m_count_label, false);
				}
			}
		}
	}

	private void set_count_label()
	{
		m_count_label.text = m_display_count.ToString();

		// The "/threshold" part is dropped once the line is maxed, except while a countdown is
		// pending.
		if (m_pending_countdown || !MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(Prize.MachineType, Prize.PrizeLineType).IsMaxed)
			m_count_label.text += '/' + m_display_threshold.ToString();
	}

	private void set_count_label(int count, int threshold)
	{
		m_display_count      = count;
		m_display_threshold  = threshold;
		set_count_label();
	}
}
