/*
 * Grants random player resources on proc. It derives a roll count from the level, draws that many
 * entries from the weighted table, totals the values per resource type, then adds each total and
 * raises on_claw_resource_proc_event with the type, amount and level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ClawBonusPlayerResourceRandom : ClawBonusBase
{
    /// <summary>
    /// One entry in the table that WeightedObjectHelper draws from. Each draw of it adds Value of
    /// its resource type.
    /// </summary>
    [Serializable]
    private class PlayerResourceProc : IWeightedObject
    {
        [SerializeField] private PlayerResourceType m_player_resource_type;
        [SerializeField] private int m_weight;
        [SerializeField] private int m_value;

        public PlayerResourceType PlayerResourceType { get { return m_player_resource_type; } }
        public int Value { get { return m_value; } }
        public int Weight { get { return m_weight; } }
    }

    [SerializeField] private int m_resource_rolls_base;
    [SerializeField] private float m_resource_rolls_multiplier_min;
    [SerializeField] private float m_resource_rolls_multiplier_max;
    [SerializeField] private PlayerResourceProc[] m_proc_data;

    // EVENTS

    public static event Action<PlayerResourceType, int, int> on_claw_resource_proc_event;

    // PROPERTIES

    public override ClawBonusType ClawBonusType
    {
        get { return ClawBonusType.PlayerResourceRandom; }
    }

    // PUBLIC METHODS

    public override void activate_bonus_effect(int? level = null)
    {
        // Rolls = ceil(base + level × a random multiplier between min and max). For example, base
        // 2, level 3 and multiplier 1.5 give ceil(6.5) = 7 draws.
        int rolls = Mathf.CeilToInt(m_resource_rolls_base + (level ?? Level) * UnityEngine.Random.Range(m_resource_rolls_multiplier_min, m_resource_rolls_multiplier_max));
        // Draws are merged per type, so each resource type is granted and reported once rather
        // than once per draw.
        Dictionary<PlayerResourceType, int> resources = new Dictionary<PlayerResourceType, int>();

        for(int i = 0; i < rolls; i++)
        {
            PlayerResourceProc proc = WeightedObjectHelper.get_random_object(m_proc_data);
            if(!resources.ContainsKey(proc.PlayerResourceType))
            {
                resources[proc.PlayerResourceType] = 0;
            }
            resources[proc.PlayerResourceType] += proc.Value;
        }

        foreach(KeyValuePair<PlayerResourceType, int> entry in resources)
        {
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(entry.Key, entry.Value, PlayerResourceSource.ClawBonus);
            if(on_claw_resource_proc_event != null)
            {
                // The level passed to listeners is the same one used to compute the number of
                // rolls.
                on_claw_resource_proc_event(entry.Key, entry.Value, (level ?? Level));
            }
        }
    }
}
