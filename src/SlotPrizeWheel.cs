/*
 * Represents one prize-wheel slot holding its loot, quantity, index and utility. Setting
 * PrizeWheelSlotType looks up the matching visual theme, copies its utility and attaches its
 * widget under m_widget_attach. PrizeID later reads that attached widget back.
 */
using UnityEngine;

public class SlotPrizeWheel : MonoBehaviour, IUtilityObject
{
	[System.Serializable]
	public class VisualTheme
	{
		[SerializeField] PrizeWheelSlotType m_slot_type;
		[SerializeField] ResourceID m_widget_id;
		[SerializeField] float m_utility                       = 1f;
		[SerializeField] Color m_color                         = default(Color);

		public PrizeWheelSlotType SlotType
		{
			get{ return m_slot_type; }
		}

		public ResourceID WidgetID
		{
			get{ return m_widget_id; }
		}

		public float Utility
		{
			get{ return m_utility; }
		}

		public Color Color
		{
			get{ return m_color; }
		}

		public VisualTheme()
		{
		}

		public VisualTheme(VisualTheme theme)
		{
			m_slot_type = theme.SlotType;
			m_utility   = theme.Utility;
			m_color     = theme.Color;
			// An Invalid slot gets a ResourceID built from null, so no widget ID is carried over.
			m_widget_id = new ResourceID((m_slot_type == PrizeWheelSlotType.Invalid) ? null : theme.WidgetID);
		}
	}

	[SerializeField] VisualTheme[] m_themes;
	[SerializeField] PrizeWheelSlotType m_type;
	[SerializeField] Transform m_widget_attach;

	public int Index
	{
		get;
		set;
	}

	public bool IsHighlighted
	{
		set{}
	}

	public LootBase Loot
	{
		get;
		set;
	}

	public int Quantity
	{
		get;
		set;
	}

	public float Utility
	{
		get;
		set;
	}

	public PrizeWheelSlotType PrizeWheelSlotType
	{
		set
		{
			m_type = value;

			refresh();
		}

		get
		{
			return m_type;
		}
	}

	public VisualTheme[] Themes
	{
		set
		{
			// A null or empty array is ignored and the existing themes stay.
			if(value != null && value.Length > 0)
			{
				m_themes = new VisualTheme[value.Length];

				for(int i = 0; i < value.Length; i++)
				{
					m_themes[i] = new VisualTheme(value[i]);
				}
			}
		}

		get
		{
			return m_themes;
		}
	}

	public Transform WidgetAttach
	{
		get{ return m_widget_attach; }
	}

	public string PrizeID
	{
		get
		{
			if(m_type != PrizeWheelSlotType.Invalid)
			{
				// The ID is the first child's name with "Widget" removed, e.g. a child named
				// "CoinsWidget" gives "Coins".
				return m_widget_attach.transform.GetChild(0).name.Replace("Widget", string.Empty);
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// Only the first theme matching the slot type is used; with no match, Utility and the attached
	/// widget stay unchanged.
	/// </summary>
	public void refresh()
	{
		for(int i = 0; i < m_themes.Length; i++)
		{
			if(m_type == m_themes[i].SlotType)
			{
				Utility = m_themes[i].Utility;

				UIHelper.attach_widget(m_themes[i].WidgetID, m_widget_attach);

				break;
			}
		}
	}
}
