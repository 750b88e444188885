/*
 * Runs the power that spawns uncommon loot. On activation, update_lists refills each configured
 * bucket from the live data: current prizes go into 3-, 4- and 5-star buckets, and current
 * capsules with nonzero Utility go into boost and claw buckets. A spawn count is then rolled. For
 * each spawn, a bucket is picked by weight, a random entry is drawn from it, and
 * WorldObjectFactory spawns it with SpawnSource.ClawBonus. An empty bucket reports weight 0, so
 * the lists must be refilled before picking.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//==============================================================================
// PowerSpawnUncommonLoot
//==============================================================================
public class PowerSpawnUncommonLoot : PowerBase
{
    /// <summary>
    /// Spawns always made before any roll.
    /// </summary>
    [SerializeField] private int m_num_spawns_base_amount;
    /// <summary>
    /// Each roll adds at most one spawn, so the total ranges from base to base + rolls.
    /// </summary>
    [SerializeField] private int m_num_spawns_rolls;
    /// <summary>
    /// Per-roll chance is base_chance + chance_per_level * level.
    /// </summary>
    [SerializeField] private float m_num_spawns_roll_base_chance;
    [SerializeField] private float m_num_spawns_roll_chance_per_level;

    /// <summary>
    /// Bucket types and weights come from the inspector, but their loot lists are replaced with
    /// live data on every activation.
    /// </summary>
    [SerializeField]
    private List<UncommonLootBucket> m_uncommon_loot_buckets;

    //==========================================================================
    // UncommonLootBucket
    //==========================================================================
    [System.Serializable]
    private class UncommonLootBucket : IWeightedObject
    {
        public List<LootBase> LootList
        {
            get { return m_loot_list; }
        }

        [SerializeField] private UncommonLootType m_uncommon_bucket_type;
        /// <summary>
        /// Serialized, yet update_lists clears it, so entries set in the inspector are lost at
        /// activation.
        /// </summary>
        [SerializeField] private List<LootBase> m_loot_list;

        public UncommonLootType UncommonLootType { get{ return m_uncommon_bucket_type; } }

        /// <summary>
        /// Configured weight, used only while the bucket holds loot.
        /// </summary>
        [SerializeField] private int m_weight;

        public int Weight
        {
            // A null or empty list gives weight 0, so an empty bucket adds nothing to the weighted
            // total.
            get { return (LootList == null || LootList.Count == 0) ? 0 : m_weight; }
        }
    }

    //--------------------------------------------------------------------------
    // Activate
    //--------------------------------------------------------------------------
    public override void activate(PowerActivationType type,
                                  int                 level)
    {
        base.activate(type, level);
        
        // Update the counts in the lists to be accurate
        update_lists();

        // The count is rolled once per activation, using the level passed in.
        int target_num_spawns = get_num_spawns(level);
        for (int loot_spawn_counter = 0; loot_spawn_counter < target_num_spawns; ++loot_spawn_counter)
        {
            // The bucket is chosen by Weight, so buckets left empty by update_lists contribute
            // zero weight.
            UncommonLootBucket bucket   = WeightedObjectHelper.get_random_object(m_uncommon_loot_buckets);
            // Any entry in the chosen list can be drawn.
            LootBase           loot     = UtilityHelper.get_random_object(bucket.LootList);

            MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(loot, SpawnSource.ClawBonus, true);
        }
    }

    //--------------------------------------------------------------------------
    // GetNumSpawns
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    private int get_num_spawns(int level)
    {
        // Example: base 1, three rolls at 0.2 + 0.1 * 2 = 0.4 each at level 2, giving 1 to 4
        // spawns.
        int return_val = m_num_spawns_base_amount;
        for (int roll_count = 0; roll_count < m_num_spawns_rolls; ++roll_count)
        {
            // Use random roll to determine extra spawns
            float success_chance = m_num_spawns_roll_base_chance + (m_num_spawns_roll_chance_per_level * level);
            bool can_add_spawn = GameHelper.chance_check (success_chance);

            // Each successful roll adds exactly one spawn.
            return_val += can_add_spawn ? 1 : 0;
        }

        return return_val;
    }

    //--------------------------------------------------------------------------
    // OnSetup
    //--------------------------------------------------------------------------
    public override void on_setup()
    {
        // Only the base setup runs; this power subscribes to no events.
        base.on_setup();
    }

    //--------------------------------------------------------------------------
    // UpdateList
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    public void update_lists() 
    {
        // Clear loot lists
        m_uncommon_loot_buckets.ForEach( x => x.LootList.Clear() ); 
        
        // Update weights for prizes
        List<LootPrize> current_prizes = MonoBehaviourSingleton<PrizeManager>.Instance.get_current_prizes();
        // Prizes whose rarity is not Three, Four or Five match no bucket and are dropped.
        foreach (LootPrize prize in current_prizes)
        {
            UncommonLootBucket bucket = null;
            if (prize.Rarity == LootPrizeRarity.Three)
            {
                // FirstOrDefault fills only the first bucket of a type. If no bucket has that
                // type, bucket stays null and the prize is not added.
                bucket = m_uncommon_loot_buckets.FirstOrDefault(x => x.UncommonLootType == UncommonLootType.PrizeThreeStar);
            }
            else if (prize.Rarity == LootPrizeRarity.Four)
            {
                bucket = m_uncommon_loot_buckets.FirstOrDefault(x => x.UncommonLootType == UncommonLootType.PrizeFourStar);
            }
            else if (prize.Rarity == LootPrizeRarity.Five)
            {
                bucket = m_uncommon_loot_buckets.FirstOrDefault(x => x.UncommonLootType == UncommonLootType.PrizeFiveStar);
            }
            
            // A null bucket means no bucket was configured for that rarity.
            if (bucket != null)
            {
                bucket.LootList.Add(prize);
            }
        }

        // Update weights of each capsule
        List<LootCapsule> current_capsules = MonoBehaviourSingleton<CapsuleManager>.Instance.get_current_capsules ();
        foreach (LootCapsule capsule in current_capsules)
        {
            // Capsules with zero Utility never enter a bucket.
            if (capsule.Utility == 0)
            {
                continue;
            }

            UncommonLootBucket bucket = null;
            // Only boost and claw capsules are routed; other capsule kinds are skipped.
            if (capsule is LootCapsuleBoost)
            {
                bucket = m_uncommon_loot_buckets.FirstOrDefault(x => x.UncommonLootType == UncommonLootType.CapsuleBoost);
            }
            else if (capsule is LootCapsuleClaw)
            {
                bucket = m_uncommon_loot_buckets.FirstOrDefault(x => x.UncommonLootType == UncommonLootType.CapsuleClaw);
            }
            
            if (bucket != null)
            {
                bucket.LootList.Add(capsule);
            }
        }

    }

    //--------------------------------------------------------------------------
    // PowerType
    //--------------------------------------------------------------------------
    public override PowerType PowerType
    {
        get { return PowerType.SpawnUncommonLoot; }
    }

    //==========================================================================
    // UncommonLootType
    //==========================================================================
    private enum UncommonLootType
    {
        /// <summary>
        /// Used only to route prizes and capsules in update_lists.
        /// </summary>
        PrizeThreeStar,
        PrizeFourStar,
        PrizeFiveStar,
        CapsuleBoost,
        CapsuleClaw
    }
}
