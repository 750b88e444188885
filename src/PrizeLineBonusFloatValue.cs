/*
 * Gives a float bonus taken from a serialized per-level table, indexed by the matching prize
 * line's level.
 */
using UnityEngine;

public class PrizeLineBonusFloatValue : PrizeLineBonusBase
{
  [SerializeField]
  private PrizeLineBonusType m_type;
  [SerializeField]
  private float[] m_bonus_values;

  public override PrizeLineBonusType BonusType
  {
    get
    {
      return this.m_type;
    }
  }

  public float Value
  {
    get
    {
      // The level is clamped to the table, so with 3 entries level 5 reads index 2.
      return this.m_bonus_values[Mathf.Clamp(this.PrizeLineLevel, 0, this.m_bonus_values.Length - 1)];
    }
  }
}
