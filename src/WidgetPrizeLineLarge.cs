/*
 * Shows a prize line in a scrollable list with its title, bonus description, bonus level and one
 * slot per prize. populate accepts the scroll data object, hides the widget when it is not a
 * PrizeLine, and fills the slots from all the line's prizes sorted by weight; refresh repeats this
 * with the stored line.
 */
using UnityEngine;
using System.Collections.Generic;

public class WidgetPrizeLineLarge : WidgetScrollable
{
	[SerializeField] WidgetBonusLevel m_widget_bonus_level = null;
	[SerializeField] UILabel[] m_title = null;
	[SerializeField] UILabel m_description = null;
	[SerializeField] Transform m_transform_bonus_info = null;

	private bool m_initialized = false;
	private WidgetPrize[] m_widgets_prize = null;

	public PrizeLine PrizeLine { get; private set; }
	public override IScrollViewData Data { get { return PrizeLine; } }
	public Transform TransformBonusInfo { get { return m_transform_bonus_info; } }


	private void initialize()
	{
		// Slot lookup and the screen-resize subscription happen once, on the first populate with a
		// line.
		if (!m_initialized)
		{
			m_widgets_prize = SortingHelper.get_sorted_component_list<WidgetPrize>(gameObject, false);
			UICamera.onScreenResize += on_screen_size_changed;
			m_initialized = true;
		}
	}

    void on_screen_size_changed()
    {
        set_title_position();
    }

	private void OnDestroy()
	{
		// The handler was added only if initialize ran, so it is removed only then.
		if (m_initialized)
			UICamera.onScreenResize -= on_screen_size_changed;
	}

	public override void populate(object data)
	{
		PrizeLine = data as PrizeLine;

		if (PrizeLine == null)
		{
			NGUITools.SetActive(gameObject, false);
		}
		else
		{
			NGUITools.SetActive(gameObject, true);
			initialize();

			m_description.text = StringDefinitions.build_description(PrizeLine.BonusType, false);
			m_widget_bonus_level.set_level(PrizeLine.Level);

			if (m_title != null)
			{
				UIHelper.set_text(m_title, PrizeLine.DisplayName);
                // Centering is deferred by wait_to_call, after the new title text is set.
                GameHelper.wait_to_call(this, set_title_position);
            }

			List<LootPrize> prizes = MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes(PrizeLine.MachineType, PrizeLine.PrizeLineType, SortType.Weight);
			for (int i = 0; i < m_widgets_prize.Length; i++)
				m_widgets_prize[i].populate(i < prizes.Count ? prizes[i] : null);
		}
	}

	public override void refresh()
	{
		populate(PrizeLine);
	}

    void set_title_position()
    {
		foreach (UILabel label in m_title)
			label.transform.parent.localPosition = new Vector3(0, label.transform.parent.localPosition.y, 0);
    }
}
