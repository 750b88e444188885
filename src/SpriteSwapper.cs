using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class for swapping sprites on a GameObject based off a key (type).
/// </summary>
public class SpriteSwapper : MonoBehaviour
{
  /// <summary>
  /// Each type should have associated renderers and replacements [index to index].
  /// </summary>
  [System.Serializable]
  public class Swap
  {
    [SerializeField] SpriteSwapType m_type;
    [SerializeField] SpriteRenderer[] m_sprite_renderers;
    [SerializeField] Sprite[] m_replacements;

    public SpriteRenderer[] Renderers { get { return m_sprite_renderers; } }
    public Sprite[] Replacements { get { return m_replacements; } }
    public SpriteSwapType Type { get { return m_type; } }
  }

  [SerializeField] Swap[] m_swaps;
  Dictionary<SpriteSwapType, Swap> m_swaps_dictionary;

  void Awake()
  {
    build_dictionary();
  }

  void build_dictionary()
  {
    m_swaps_dictionary = new Dictionary<SpriteSwapType, Swap>();

    if (m_swaps != null)
    {
      foreach(Swap swap in m_swaps)
      {
        m_swaps_dictionary[swap.Type] = swap;
      }
    }
  }

  public void perform_swap(SpriteSwapType type)
  {
    if (m_swaps_dictionary == null)
      build_dictionary();

    Swap swap = null;

    m_swaps_dictionary.TryGetValue(type, out swap);

    if (swap != null)
    {
      for (int i = 0; i < swap.Renderers.Length && i < swap.Replacements.Length; ++i)
      {
        swap.Renderers[i].sprite = swap.Replacements[i];
      }
    }
  }
}
