/*
 * Chooses which ad provider serves one placement and ad type, treating a larger m_priority number
 * as higher priority. Callers start with get_first_provider, then call get_next_provider to fall
 * back one level at a time. Both go through get_provider, which stores the level in
 * m_curr_priority so the next call knows where to continue, and picks at random among providers
 * tied at that level.
 */
using System;
using System.Collections.Generic;

public class AdMediation {
  public enum ServiceType {
    Interstitial,
    OfferWall,
    MoreGames,
    Banner,
    Incentivized
  }

  public ServiceType m_type;
  public AdLimiterSet m_limiter;
  public string m_placement_alias = string.Empty;

  public List<AdProvider> m_list_providers = new List<AdProvider>();

  public int m_curr_priority = int.MaxValue;

  private Random m_rng = new Random();

  public void add_provider (AdProvider provider) {
    m_list_providers.Add(provider);
  }

  public int get_curr_priority () {
    return m_curr_priority;
  }

  public AdProvider get_first_provider () {
    return get_provider(get_highest_priority());
  }

  public int get_highest_priority () {
    return get_next_highest_priority(int.MaxValue);
  }

  /// <summary>
  /// Returns the largest priority strictly below priority_in, or -1 when there is none; with
  /// priorities {5,5,3}, passing int.MaxValue gives 5, passing 5 gives 3, and passing 3 gives -1.
  /// </summary>
  public int get_next_highest_priority (int priority_in) {
    int best = -1;
    foreach (AdProvider provider in m_list_providers) {
      if (provider.m_priority > best && provider.m_priority < priority_in) {
        best = provider.m_priority;
      }
    }
    return best;
  }

  public AdProvider get_next_provider () {
    return get_provider(get_next_highest_priority(m_curr_priority));
  }

  public string get_placement_alias () {
    return m_placement_alias;
  }

  public AdProvider get_provider (int priority_in) {
    int num_providers = 0;
    m_curr_priority = priority_in;

    // count the number of providers that can win now
    foreach (AdProvider provider in m_list_providers) {
      if (provider.m_priority == priority_in) {
        num_providers++;
      }
    }
    if (num_providers == 0) {
      return (null);
    }

    // Splits [0,1) into equal slices, one for each tied provider: with two providers, an rnd of
    // 0.7 passes the first (0.2 left) and picks the second (-0.3).
    double rnd = m_rng.NextDouble();
    double smallest = 1.0 / num_providers;
    foreach (AdProvider provider in m_list_providers) {
      if (provider.m_priority == priority_in) {
        rnd -= smallest;
        if (rnd <= 0) {
          return (provider);
        }
      }
    }
    return (null);
  }

  public bool is_match (string placement_alias, ServiceType type) {
    return placement_alias == m_placement_alias && type == m_type;
  }
}
