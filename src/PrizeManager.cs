/*
 * Keeps every LootPrize found at Awake, plus any added later through add_prizes, and a current
 * subset for the active machine. That subset is rebuilt on each machine change that on_setup
 * subscribes to. Lookups filter by id, rarity, prize line type, machine or tag. Each returns a new
 * list except get_current_prizes(), which hands out the cached one. Queries for the current
 * machine reuse the subset; other machines scan the full list, and typed results are ordered by
 * SortingHelper. load and save pass through to each prize's count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class PrizeManager : MonoBehaviourSingleton<PrizeManager>
{
  private List<LootPrize> m_current_prizes;
  private List<LootPrize> m_prizes;

  public void add_prizes(LootPrize[] prizes)
  {
    // Null or empty arrays are ignored. Duplicates are not checked, so a prize added twice shows
    // up twice in every query.
    if (prizes == null || prizes.Length == 0)
      return;
    if (this.m_prizes == null)
      this.m_prizes = new List<LootPrize>((IEnumerable<LootPrize>) prizes);
    else
      this.m_prizes.AddRange((IEnumerable<LootPrize>) prizes);
  }

  private void Awake()
  {
    MonoBehaviourSingleton<PrizeManager>.Instance = this;
    this.add_prizes(this.GetComponentsInChildren<LootPrize>());
  }

  /// <summary>
  /// Linear match on UniqueID among the current machine's prizes, returning null when absent. Needs
  /// populate_current_prizes to have run first.
  /// </summary>
  public LootPrize get_current_prize(string unique_id)
  {
    int count = this.m_current_prizes.Count;
    for (int index = 0; index < count; ++index)
    {
      if (this.m_current_prizes[index].UniqueID == unique_id)
        return this.m_current_prizes[index];
    }
    return null;
  }

  public List<LootPrize> get_current_prizes()
  {
    // Returns the cached list itself, which is cleared and refilled on the next machine change.
    return this.m_current_prizes;
  }

  public List<LootPrize> get_current_prizes(LootPrizeRarity rarity)
  {
    List<LootPrize> lootPrizeList = new List<LootPrize>();
    int count = this.m_current_prizes.Count;
    for (int index = 0; index < count; ++index)
    {
      if (this.m_current_prizes[index].Rarity == rarity)
        lootPrizeList.Add(this.m_current_prizes[index]);
    }
    return lootPrizeList;
  }

  public List<LootPrize> get_current_prizes(PrizeLineType prize_line_type, SortType sort_type = SortType.None)
  {
    List<LootPrize> source = new List<LootPrize>();
    int count = this.m_current_prizes.Count;
    for (int index = 0; index < count; ++index)
    {
      if (this.m_current_prizes[index].PrizeLineType == prize_line_type)
        source.Add(this.m_current_prizes[index]);
    }
    // The filtered list is sorted in place by SortingHelper using sort_type. The default of None
    // is passed through unchanged.
    SortingHelper.sort<LootPrize>(source, sort_type);
    return source;
  }

  public LootPrize get_prize(string prize_id)
  {
    // Returns the first prize with that id across all machines, or null.
    LootPrize prize = this.m_prizes.FirstOrDefault<LootPrize>((Func<LootPrize, bool>) (x => x.UniqueID == prize_id));
    return prize;
  }

  /// <summary>
  /// The default sort here is DisplayName, while get_current_prizes defaults to None. The
  /// current-machine branch passes the given sort_type on.
  /// </summary>
  public List<LootPrize> get_prizes(MachineType machine_type, PrizeLineType prize_line_type, SortType sort_type = SortType.DisplayName)
  {
    if (this.is_current(machine_type))
      return this.get_current_prizes(prize_line_type, sort_type);
    List<LootPrize> source = new List<LootPrize>();
    int count = this.m_prizes.Count;
    for (int index = 0; index < count; ++index)
    {
      if (this.m_prizes[index].MachineType == machine_type && this.m_prizes[index].PrizeLineType == prize_line_type)
        source.Add(this.m_prizes[index]);
    }
    SortingHelper.sort<LootPrize>(source, sort_type);
    return source;
  }

  public List<LootPrize> get_prizes_tagged(LootTag tag)
  {
    // Each prize is asked whether it has this single tag, wrapped in a one-element array.
    return this.m_prizes.FindAll((Predicate<LootPrize>) (x => x.has_tag(new LootTag[] { tag })));
  }

  public LootPrize get_random_current_prize()
  {
    return UtilityHelper.get_random_object<LootPrize>(this.m_current_prizes);
  }

  public LootPrize get_random_prize(MachineType machine_type, LootPrizeRarity target_rarity, CompareType search_type)
  {
    // Collects this machine's prizes whose rarity, compared as an int, passes GameHelper.compare
    // against the target using search_type. One is picked uniformly; Random.Range excludes its int
    // upper bound. Returns null when none qualify.
    List<LootPrize> lootPrizeList = new List<LootPrize>();
    int count = this.m_prizes.Count;
    for (int index = 0; index < count; ++index)
    {
      LootPrize prize = this.m_prizes[index];
      if (prize.MachineType == machine_type && GameHelper.compare((int) prize.Rarity, (int) target_rarity, search_type))
        lootPrizeList.Add(prize);
    }
    if (lootPrizeList.Count > 0)
      return lootPrizeList[Random.Range(0, lootPrizeList.Count)];
    return null;
  }

  private bool is_current(MachineType machine_type)
  {
    // The current machine is read from the first cached prize. An unset or empty subset means no
    // machine is current.
    if (this.m_current_prizes != null && this.m_current_prizes.Count > 0)
      return this.m_current_prizes[0].MachineType == machine_type;
    return false;
  }

  public void load()
  {
    int count = this.m_prizes.Count;
    for (int index = 0; index < count; ++index)
      this.m_prizes[index].load_count();
  }

  private void on_machine_changed_listener(MachineType previous, MachineType current)
  {
    this.populate_current_prizes(current);
  }

  public void on_setup()
  {
    MachineManager.on_machine_changed_event += new System.Action<MachineType, MachineType>(this.on_machine_changed_listener);
    this.m_prizes.ForEach((Action<LootPrize>) (x => x.on_setup()));
  }

  public void populate_current_prizes(MachineType machine_type)
  {
    if (this.m_current_prizes == null)
      this.m_current_prizes = new List<LootPrize>();
    this.m_current_prizes.Clear();
    int count = this.m_prizes.Count;
    for (int index = 0; index < count; ++index)
    {
      if (this.m_prizes[index].MachineType == machine_type)
        this.m_current_prizes.Add(this.m_prizes[index]);
    }
    // Groups prizes by PrizeLineType. List.Sort is unstable, so the order within one type is not
    // fixed.
    this.m_current_prizes.Sort((Comparison<LootPrize>) ((x, y) => x.PrizeLineType.CompareTo((object) y.PrizeLineType)));
  }

  public void save()
  {
    int count = this.m_prizes.Count;
    for (int index = 0; index < count; ++index)
      this.m_prizes[index].save_count();
  }
}
