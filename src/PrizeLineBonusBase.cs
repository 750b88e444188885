/*
 * Base for components whose bonus scales with the level of the PrizeLine that has the same machine
 * type and bonus type. Subclasses supply BonusType and read PrizeLineLevel to pick their value
 * from a per-level table.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class PrizeLineBonusBase : MonoBehaviour
{
  [SerializeField]
  private MachineType m_machine_type;
  [SerializeField]
  private string m_icon_name;
  private PrizeLine m_prize_line;

  public abstract PrizeLineBonusType BonusType { get; }

  public string IconName
  {
    get
    {
      return this.m_icon_name;
    }
  }

  public virtual MachineType MachineType
  {
    get
    {
      return this.m_machine_type;
    }
  }

  protected int PrizeLineLevel
  {
    get
    {
      // The matching line is looked up through the manager's PrizeLines and cached. While none
      // matches, the level reads 0 and the lookup runs again on the next read.
      if ((Object) this.m_prize_line == (Object) null)
        this.m_prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.PrizeLines.FirstOrDefault<PrizeLine>((Func<PrizeLine, bool>) (x =>
        {
          if (x.MachineType == this.MachineType)
            return x.BonusType == this.BonusType;
          return false;
        }));
      if ((Object) this.m_prize_line == (Object) null)
        return 0;
      return this.m_prize_line.Level;
    }
  }

  protected virtual void Awake()
  {
  }
}
