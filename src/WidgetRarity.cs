/*
 * Shows one grid sprite per rarity level, setting the cell width by rarity and optionally
 * recentring the grid.
 */
using UnityEngine;

public class WidgetRarity : MonoBehaviour
{
	[SerializeField] private int[] m_cell_widths;
	[SerializeField] private bool m_recenter;
	private UIGrid m_grid;
	private UISprite[] m_sprites;
	
	public void set_rarity(LootPrizeRarity rarity)
	{
		if (m_grid == null)
		{
			m_grid = GetComponentInChildren<UIGrid>();
		}

		m_sprites = SortingHelper.get_sorted_component_list<UISprite>(m_grid);

		for (int i=0; i < m_sprites.Length; ++i)
		{
			// A rarity value of 3 activates sprites 0 to 2. With m_recenter on, the grid moves
			// left by (3 - 1) * 0.5 cell widths, which is one cell width.
			NGUITools.SetActive(m_sprites[i].gameObject, i <= ((int)rarity - 1));
		}

		// m_cell_widths needs an entry at the rarity's integer value.
		m_grid.cellWidth = m_cell_widths[(int)rarity];

		if (m_recenter)
		{
			m_grid.transform.localPosition = new Vector3( ((int)rarity - 1) * -0.5f * m_grid.cellWidth, m_grid.transform.localPosition.y, 0.0f );
		}

		m_grid.Reposition();
	}
}
