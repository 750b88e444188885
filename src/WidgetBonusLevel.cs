/*
 * Shows a bonus level as a row of numbered sprites, with one sprite lit per level.
 */
using System.Collections.Generic;
using UnityEngine;

public class WidgetBonusLevel : MonoBehaviour
{
  UIGrid m_grid;
  List<UILabel> m_labels;
  List<UISprite> m_sprites;

  #region Methods - Update
  public void set_level(int level)
  {
    if (m_grid == null)
    {
      m_grid = GetComponentInChildren<UIGrid>();
    }

    // Children are gathered only on the first call, so sprites added to the grid later are
    // ignored. The grid must exist by then.
    if (m_sprites == null)
    {
      m_sprites = new List<UISprite>();

      m_labels = new List<UILabel>();

      foreach (Transform child in m_grid.transform)
      {
        m_sprites.Add(child.GetComponent<UISprite>());
      }

      // Sorting by name makes the index order follow the child names rather than their order in
      // the hierarchy.
      m_sprites.Sort((x, y) => { return x.name.CompareTo(y.name); });

      foreach (UISprite sprite in m_sprites)
      {
        m_labels.Add(sprite.GetComponentInChildren<UILabel>());
      }
    }

    for (int index = 0; index < m_sprites.Count; index++)
    {
      // Level 3 lights indices 0 to 2 and labels them "1", "2" and "3", clearing the rest. A level
      // of 0 or below hides every sprite.
      m_sprites[index].enabled = index <= level - 1;

      m_labels[index].text = index <= level - 1 ? (index + 1).ToString("N0") : string.Empty;
    }
  }
  #endregion
}
