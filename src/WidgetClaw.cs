/*
 * Shows one claw as an entry in a scroll list. populate takes a ClawSaveData and hides the widget
 * when the data is not one. Otherwise it shows a new-item marker for unviewed claws, attaches the
 * claw's icon and tints it from the claw's material indices. Selected swaps the selected and
 * unselected roots and moves the icon between them.
 */
using UnityEngine;

public class WidgetClaw : WidgetScrollable
{
	#region Exposed Attributes
	[SerializeField] private GameObject m_display_new;
	[SerializeField] private GameObject m_display_selected;
	[SerializeField] private GameObject m_display_unselected;
	[SerializeField] private UITweener m_tween_selected;
	#endregion

	#region Properties
	public ClawSaveData ClawData { get; private set; }

	public override IScrollViewData Data
	{
		get { return ClawData; }
	}

	public bool Selected
	{
		get
		{
			return gameObject.activeSelf && m_display_selected.activeSelf;
		}
		set
		{
			// On a hidden widget the setter does nothing, so no selection state is kept for it.
			if (gameObject.activeSelf)
			{
				NGUITools.SetActive(m_display_selected, value);
				NGUITools.SetActive(m_display_unselected, !value);

				if (value)
				{
					NGUITools.SetActive(m_display_new, false);
					// Selecting marks the claw as viewed, so the new marker stays hidden on the
					// next populate.
					ClawData.Viewed = true;

					m_tween_selected.ResetToBeginning();
					m_tween_selected.PlayForward();
				}

				if (m_icon != null)
				{
					m_icon.transform.parent = value ? m_display_selected.transform : m_display_unselected.transform;
					m_icon.transform.localScale = MathHelper.VECTOR3_ONE;
				}
			}
		}
	}
	#endregion

	#region Private
	private GameObject m_icon;
	#endregion

	#region Public Methods
	public override void populate(object data)
	{
		ClawData = data as ClawSaveData;

		if (ClawData == null)
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}

		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(m_display_new, !ClawData.Viewed);
		Selected = false;

		ClawResourceDefinition resource = MonoBehaviourSingleton<ClawManager>.Instance.get_resource_definition(ClawData.ResourceDefinitionID);
		m_icon = UIHelper.attach_widget(resource.WidgetID, m_display_unselected.transform);

		if (m_icon != null)
		{
			// The first sorted sprite takes the primary color and the second the secondary. Each
			// is skipped when the icon has too few sprites or the material index is out of range.
			UISprite[] sprites = SortingHelper.get_sorted_component_list<UISprite>(m_icon, false);
			if (sprites.Length > 0 && GameHelper.is_index_valid(resource.MaterialsPrimary, ClawData.MaterialIndexPrimary))
			{
				sprites[0].color = resource.MaterialsPrimary[ClawData.MaterialIndexPrimary].color;
			}

			if (sprites.Length > 1 && GameHelper.is_index_valid(resource.MaterialsSecondary, ClawData.MaterialIndexSecondary))
			{
				sprites[1].color = resource.MaterialsSecondary[ClawData.MaterialIndexSecondary].color;
			}
		}
	}

	public override void refresh()
	{
		populate(ClawData);
	}
	#endregion
}
