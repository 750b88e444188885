/*
 * Holds the PrizeLines found under this object at Awake and answers queries about them by machine
 * type. CurrentPrizeLines keeps the subset for the machine most recently reported by
 * MachineManager's change event. on_setup subscribes to that event and to line completion, then
 * passes setup on to each line. CurrentPrizeLines stays null until the first machine change fills
 * it, so the completion listener and get_current_prize_line depend on that event. load and save
 * run the versioned base step first, then each line's own step.
 */
using System;
using System.Collections.Generic;

public class PrizeLineManager : MonoBehaviourSingletonVersioned<PrizeLineManager>
{
  public static event System.Action on_all_current_prize_lines_complete_event;

  public List<PrizeLine> CurrentPrizeLines { get; private set; }

  public int NumPrizeLineLevels
  {
    get
    {
      int levels = 0;
      // Sums Level over every line, e.g. lines at levels 2, 0 and 3 give 5.
      this.PrizeLines.ForEach((Action<PrizeLine>) (x => levels += x.Level));
      return levels;
    }
  }

  public int NumPrizeLinesMaxed
  {
    get
    {
      // Counts only the lines whose IsMaxed is true.
      return this.PrizeLines.FindAll((Predicate<PrizeLine>) (x => x.IsMaxed)).Count;
    }
  }

  public List<PrizeLine> PrizeLines { get; private set; }

  protected override string SystemSaveKey
  {
    get
    {
      return "PrizeLineManager";
    }
  }

  public override int SystemVersion
  {
    get
    {
      return 1;
    }
  }

  private void Awake()
  {
    MonoBehaviourSingleton<PrizeLineManager>.Instance = this;
    // The list is a snapshot taken at Awake from active children. Lines added under this object
    // later are not seen.
    this.PrizeLines = new List<PrizeLine>((IEnumerable<PrizeLine>) this.GetComponentsInChildren<PrizeLine>());
  }

  /// <summary>
  /// Scans only CurrentPrizeLines and returns the first line of that type, or null. It needs a
  /// machine change to have filled the list first.
  /// </summary>
  public PrizeLine get_current_prize_line(PrizeLineType prize_line_type)
  {
    using (List<PrizeLine>.Enumerator enumerator = this.CurrentPrizeLines.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        PrizeLine current = enumerator.Current;
        if (current.PrizeLineType == prize_line_type)
          return current;
      }
    }
    return null;
  }

  public PrizeLine get_prize_line(MachineType machine_type, PrizeLineType prize_line_type)
  {
    // For the current machine the lookup goes through the cached subset. Other machines get a full
    // scan for the machine and type pair, returning null when nothing matches.
    if (this.is_current(machine_type))
      return this.get_current_prize_line(prize_line_type);
    using (List<PrizeLine>.Enumerator enumerator = this.PrizeLines.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        PrizeLine current = enumerator.Current;
        if (current.MachineType == machine_type && current.PrizeLineType == prize_line_type)
          return current;
      }
    }
    return null;
  }

  /// <summary>
  /// For one machine, adds each line's Level to completed and PrizeLine.MAX_LEVEL to total_tiers.
  /// For example, two lines at levels 1 and 3 give completed 4 and total_tiers of twice MAX_LEVEL.
  /// </summary>
  public void get_prize_line_status(MachineType machine_type, out int completed, out int total_tiers)
  {
    completed = 0;
    total_tiers = 0;
    using (List<PrizeLine>.Enumerator enumerator = this.PrizeLines.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        PrizeLine current = enumerator.Current;
        if (current.MachineType == machine_type)
        {
          completed += current.Level;
          total_tiers += PrizeLine.MAX_LEVEL;
        }
      }
    }
  }

  public List<PrizeLine> get_prize_lines(MachineType machine_type)
  {
    // For the current machine the cached list object itself is returned, so it changes when the
    // machine changes. Other machines get a newly built list.
    if (this.is_current(machine_type))
      return this.CurrentPrizeLines;
    List<PrizeLine> prizeLineList = new List<PrizeLine>();
    using (List<PrizeLine>.Enumerator enumerator = this.PrizeLines.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        PrizeLine current = enumerator.Current;
        if (current.MachineType == machine_type)
          prizeLineList.Add(current);
      }
    }
    return prizeLineList;
  }

  /// <summary>
  /// Returns true when every line of the machine is maxed, and also when the machine has no lines
  /// at all.
  /// </summary>
  public bool is_complete(MachineType machine_type)
  {
    using (List<PrizeLine>.Enumerator enumerator = this.PrizeLines.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        PrizeLine current = enumerator.Current;
        if (current.MachineType == machine_type && !current.IsMaxed)
          return false;
      }
    }
    return true;
  }

  private bool is_current(MachineType machine_type)
  {
    // The current machine is read from the first cached line. With no cached lines, no machine
    // counts as current and callers scan the full list.
    if (this.CurrentPrizeLines != null && this.CurrentPrizeLines.Count > 0)
      return this.CurrentPrizeLines[0].MachineType == machine_type;
    return false;
  }

  public override void load()
  {
    base.load();
    this.PrizeLines.ForEach((Action<PrizeLine>) (x => x.load()));
  }

  private void on_machine_changed_listener(MachineType previous, MachineType current)
  {
    this.populate_current_prize_lines(current);
  }

  private void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
  {
    // Runs for any completed line, but raises the static event only once every current line is
    // maxed. An empty current list goes straight to the event.
    using (List<PrizeLine>.Enumerator enumerator = this.CurrentPrizeLines.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        if (!enumerator.Current.IsMaxed)
          return;
      }
    }
    if (PrizeLineManager.on_all_current_prize_lines_complete_event == null)
      return;
    PrizeLineManager.on_all_current_prize_lines_complete_event();
  }

  public void on_setup()
  {
    // Each call adds these handlers again.
    MachineManager.on_machine_changed_event += new System.Action<MachineType, MachineType>(this.on_machine_changed_listener);
    PrizeLine.on_prize_line_complete_event += new System.Action<PrizeLine, AcquisitionType>(this.on_prize_line_complete_listener);
    this.PrizeLines.ForEach((Action<PrizeLine>) (x => x.on_setup()));
  }

  private void populate_current_prize_lines(MachineType machine_type)
  {
    // The list is created once and then reused. Clear keeps the same object, so a reference
    // returned earlier by get_prize_lines shows the new machine's lines.
    if (this.CurrentPrizeLines == null)
      this.CurrentPrizeLines = new List<PrizeLine>();
    this.CurrentPrizeLines.Clear();
    using (List<PrizeLine>.Enumerator enumerator = this.PrizeLines.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        PrizeLine current = enumerator.Current;
        if (current.MachineType == machine_type)
          this.CurrentPrizeLines.Add(current);
      }
    }
  }

  public override void save()
  {
    base.save();
    this.PrizeLines.ForEach((Action<PrizeLine>) (x => x.save()));
  }
}
