/*
 * Gives a BonusRangeValue taken from a serialized per-level table, indexed by the matching prize
 * line's level.
 */
using UnityEngine;

public class PrizeLineBonusRangeValue : PrizeLineBonusBase
{
  [SerializeField]
  private PrizeLineBonusType m_type;
  [SerializeField]
  private BonusRangeValue[] m_bonus_values;

  public override PrizeLineBonusType BonusType
  {
    get
    {
      return this.m_type;
    }
  }

  public BonusRangeValue Value
  {
    get
    {
      // The level is clamped into the array, so with 4 entries level 7 reads index 3.
      return this.m_bonus_values[Mathf.Clamp(this.PrizeLineLevel, 0, this.m_bonus_values.Length - 1)];
    }
  }
}
