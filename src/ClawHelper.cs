/*
 * Holds claw tuning data and uses it for mesh material swaps, for random generation of new claw
 * save data, and for sell and upgrade prices. Generation picks a random definition and rolls a
 * total point-limit budget from the active machine's limits plus a bonus range. It then chooses
 * how many distinct bonuses fit that budget and spreads limits and points one unit at a time
 * across random attributes. Awake sorts the per-machine limits by machine type so the fallback
 * entry is the smallest type.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ClawHelper : MonoBehaviourSingleton<ClawHelper> {
    private const string MATERIAL_PRIMARY = "Base";
    private const string MATERIAL_SECONDARY = "Tint";

    #region Internal Classes
    [Serializable]
    private class GenerationMachineLimit {
        [SerializeField]
        private MachineType m_machine_type;
        [SerializeField]
        private int m_attribute_points_limit_min;
        [SerializeField]
        private int m_attribute_points_limit_max;

        public int AttributePointLimitMax {
            get { return m_attribute_points_limit_max; }
        }

        public int AttributePointLimitMin {
            get { return m_attribute_points_limit_min; }
        }

        public MachineType MachineType {
            get { return m_machine_type; }
        }
    }
    #endregion

    #region LE
    [SerializeField]
    private int m_appraisal_value_min;
    [SerializeField]
    private float m_appraisal_level_modifier;
    [SerializeField]
    private float m_appraisal_level_limit_modifier;
    [SerializeField]
    private int m_appraisal_ceiling_multiple;
    #endregion

    #region Generation
    [SerializeField]
    private int m_num_attributes_max;
    [SerializeField]
    private int m_num_attributes_min;

    [SerializeField]
    private int m_attribute_points_per_level;
    [SerializeField]
    private int m_attribute_point_min;
    [SerializeField]
    private int m_attribute_point_limit_min;
    [SerializeField]
    private int m_attribute_point_limit_max;

    [SerializeField]
    private List<GenerationMachineLimit> m_generation_machine_limits;
    [SerializeField]
    private float m_generation_total_attribute_point_limit_exponent_bias;

    [SerializeField]
    private float m_generation_total_attribute_points_min_multiplier;
    [SerializeField]
    private float m_generation_total_attribute_points_max_multiplier;
    [SerializeField]
    private float m_generation_total_attribute_points_exponent_bias;

    [SerializeField]
    private int m_generation_attribute_min_growth_potential;

    [SerializeField]
    private int m_slot_point_cost;
    [SerializeField]
    private float m_slot_generation_exponent_bias = 1;
    #endregion

    public int AttributePointLimitMax {
        get { return m_attribute_point_limit_max; }
    }

    public int AttributePointsPerLevel {
        get { return m_attribute_points_per_level; }
    }

    public void apply_materials(MeshRenderer[] meshes, ClawResourceDefinition claw_definition, ClawSaveData save_data) {
        foreach (MeshRenderer mesh in meshes) {
            // Changes go into this array and are written back in one assignment. A slot whose name
            // has neither marker, or whose saved index is out of range, keeps its material.
            Material[] new_materials = mesh.sharedMaterials;
            for (int i = 0; i < mesh.sharedMaterials.Length; ++i) {
                // Primary is tested first, so a name containing both markers gets the primary
                // material.
                if (mesh.sharedMaterials[i].name.Contains(MATERIAL_PRIMARY) && GameHelper.is_index_valid<Material>(claw_definition.MaterialsPrimary, save_data.MaterialIndexPrimary)) {
                    new_materials[i] = claw_definition.MaterialsPrimary[save_data.MaterialIndexPrimary];
                } else if (mesh.sharedMaterials[i].name.Contains(MATERIAL_SECONDARY) && GameHelper.is_index_valid<Material>(claw_definition.MaterialsSecondary, save_data.MaterialIndexSecondary)) {
                    new_materials[i] = claw_definition.MaterialsSecondary[save_data.MaterialIndexSecondary];
                }
            }
            mesh.sharedMaterials = new_materials;
        }
    }

    private void Awake() {
        MonoBehaviourSingleton<ClawHelper>.Instance = this;

        m_generation_machine_limits.Sort((GenerationMachineLimit x, GenerationMachineLimit y) => x.MachineType.CompareTo(y.MachineType));
    }

    public ClawSaveData generate_new_claw_save_data() {
        /* The Generation Algorithm
         * 
         * First: Generate the number of attributes
         * 
         * Second: Pick the individual bonuses
         * 
         * 
         * Third: Generate the limits, to a total
         *      - Use total always, never individual limits, as increasing limits may then cause a single value to run over the max attribute point limit
         *      - Set all of the limits to min (ensures the point limits are no less than min, and at least the min cost of the attribute points)
         *      - Repeatedly increment a random attribute that is not at max, until the total is reached
         * 
         * Fourth: Generate the attribute points
         *      - Reasoning for generation in fourth step is so that the attributes with the higher limits have a greater chance of getting more attribute points from the total
         *
        */

        ClawResourceDefinition random_definition = MonoBehaviourSingleton<ClawManager>.Instance.get_random_resource_definition();
        if (random_definition == null) {
            return null;
        }

        ClawSaveData save_data = new ClawSaveData();
        save_data.ResourceDefinitionID = random_definition.UniqueID;
        save_data.MaterialIndexPrimary = UnityEngine.Random.Range(0, random_definition.MaterialsPrimary.Length);
        save_data.MaterialIndexSecondary = UnityEngine.Random.Range(0, random_definition.MaterialsSecondary.Length);

        BonusRangeValue improved_claw_found_range_bonus = MonoBehaviourSingleton<BonusManager>.Instance.get_range_bonus(PrizeLineBonusType.ImprovedClawFind);
        GenerationMachineLimit machine_limit = get_machine_limit();
        int total_attribute_point_limit_min = machine_limit.AttributePointLimitMin + improved_claw_found_range_bonus.Min;
        int total_attribute_point_limit_max = machine_limit.AttributePointLimitMax + improved_claw_found_range_bonus.Max;
        // Random.value lies in [0,1], and raising it to the bias skews the roll; a bias above 1
        // favours the minimum. Example: min 20, max 40, value 0.5, bias 2 gives 20 + Ceil(0.25 *
        // 20) = 25.
        int total_attribute_point_limits = total_attribute_point_limit_min + Mathf.CeilToInt(Mathf.Pow(UnityEngine.Random.value, m_generation_total_attribute_point_limit_exponent_bias) * (total_attribute_point_limit_max - total_attribute_point_limit_min));

        int num_attributes = get_num_attributes(total_attribute_point_limits);

        List<ClawBonusBase> possible_bonuses = new List<ClawBonusBase>(MonoBehaviourSingleton<BonusManager>.Instance.ClawBonuses.FindAll(x => x.Utility > 0));
        List<ClawBonusBase> selected_bonuses = new List<ClawBonusBase>(num_attributes);
        for (int i = 0; i < num_attributes; ++i) {
            // The chosen bonus is removed from the pool so it is not chosen twice; only bonuses
            // with positive utility are in the pool.
            ClawBonusBase bonus = UtilityHelper.get_random_object<ClawBonusBase>(possible_bonuses);

            selected_bonuses.Add(bonus);
            possible_bonuses.Remove(bonus);
        }

        foreach (ClawBonusBase bonus in selected_bonuses) {
            ClawAttribute attribute = save_data.add_attribute(bonus.ClawBonusType);
            attribute.Points = m_attribute_point_min;
            attribute.PointLimit = m_attribute_point_limit_min;
        }

        // This is the budget left after every minimum limit and one slot cost for each attribute
        // beyond the first. Example: total 25, 3 attributes, min limit 5, slot cost 2 leaves 25 -
        // 15 - 4 = 6 increments.
        int remaining_attribute_point_limits = total_attribute_point_limits - num_attributes * m_attribute_point_limit_min;
        remaining_attribute_point_limits -= (num_attributes - 1) * m_slot_point_cost;
        while (remaining_attribute_point_limits > 0) {
            // Only attributes below the max limit qualify. The counter drops even when none
            // qualifies, so the loop ends once the budget is spent, even if every attribute is
            // full.
            ClawAttribute attribute = GameHelper.get_random_entry<ClawAttribute>(save_data.Attributes.FindAll(x => x.PointLimit < m_attribute_point_limit_max));
            if (attribute != null) {
                ++attribute.PointLimit;
            }
            --remaining_attribute_point_limits;
        }

        // Total points are a skewed random fraction, between the min and max multipliers, of the
        // rolled limit total, minus the minimum points already given. Example: multipliers 0.5 and
        // 1, value 0.5, bias 1, total 25, 3 attributes at 1 point gives Floor(0.75 * 25 - 3) = 15.
        int remaining_attribute_points = Mathf.FloorToInt((m_generation_total_attribute_points_min_multiplier + Mathf.Pow(UnityEngine.Random.value, m_generation_total_attribute_points_exponent_bias) * (m_generation_total_attribute_points_max_multiplier - m_generation_total_attribute_points_min_multiplier)) * total_attribute_point_limits - num_attributes * m_attribute_point_min);
        while (remaining_attribute_points > 0) {
            // Points go only to attributes whose spare room exceeds the minimum growth potential,
            // so attributes with higher limits keep qualifying longer and collect more of the
            // total.
            ClawAttribute attribute = GameHelper.get_random_entry<ClawAttribute>(save_data.Attributes.FindAll(x => x.PointLimit - x.Points > m_generation_attribute_min_growth_potential));
            if (attribute != null) {
                ++attribute.Points;
            }
            --remaining_attribute_points;
        }

        // The name generator is picked by the level limit of the finished claw.
        save_data.DisplayName = MonoBehaviourSingleton<ClawInventory>.Instance.generate_claw_name(save_data.LevelLimit);

        return save_data;
    }

    private GenerationMachineLimit get_machine_limit() {
        //Chooses the max machine defined by the prize lines if one is active, otherwise chooses the max machine out of through the machine manager
        MachineType max_machine_type = MachineManager.CurrentMachineType != MachineType.None ? MachineManager.CurrentMachineType : MonoBehaviourSingleton<MachineManager>.Instance.get_max_unlocked_machine().MachineType;

        foreach (GenerationMachineLimit generation_machine_limit in m_generation_machine_limits) {
            if (generation_machine_limit.MachineType == max_machine_type) {
                return generation_machine_limit;
            }
        }

        // If no entry matches the machine type, the first entry in sorted order is used.
        return m_generation_machine_limits[0];
    }

    // One attribute must take up the min cost to become slottable (1->2)
    // Each attribute also takes up a slot point
    private int get_num_attributes(int total_attribute_point_limit) {
        int num_attributes = m_num_attributes_min;
        int remaining_attribute_points = total_attribute_point_limit;
        

        // Starting from the minimum count, each pass adds an attribute while the remaining budget
        // exceeds one max limit, and charges a max limit plus a slot cost. Example: total 25, max
        // limit 10, slot cost 2, min 1 gives 25 to 2 attributes with 13 left, then 3 attributes
        // with 1 left, then stops.
        while (remaining_attribute_points > m_attribute_point_limit_max && num_attributes < m_num_attributes_max) {
            ++num_attributes;
            remaining_attribute_points -= m_attribute_point_limit_max + m_slot_point_cost;
        }

        // The upper bound is one attribute at the min limit plus as many more as fit at min limit
        // plus slot cost, capped at the maximum, and the result is a skewed random count between
        // the two. Example: total 25, min limit 5, slot cost 2 gives 1 + 20/7 = 3.
        int max_num_attributes = Mathf.Min(1 + Mathf.FloorToInt((total_attribute_point_limit - m_attribute_point_limit_min) / (m_attribute_point_limit_min + m_slot_point_cost)), m_num_attributes_max);
        return Mathf.RoundToInt(Mathf.Pow(UnityEngine.Random.value, m_slot_generation_exponent_bias) * (max_num_attributes - num_attributes)) + num_attributes;
    }

    public PlayerResourceChangeData get_sell_value(ClawSaveData data) {
        int level_base_cost = 0;
        int level_limit_cost = 0;
        // Sums each upgrade step up to the level limit, and the running sum at the current level
        // becomes the base cost. Example: level 2, limit 3, step costs 10, 20, 30 gives base 30
        // and limit cost 60.
        for (int i = 1; i <= data.LevelLimit; ++i) {
            level_limit_cost += get_upgrade_cost(i - 1).ChangeAmount;
            if (data.Level == i) {
                level_base_cost = level_limit_cost;
            }
        }

        // The base cost and the cost of unreached levels are weighted separately, rounded up to
        // the ceiling multiple, and raised to the minimum appraisal value when lower.
        return new PlayerResourceChangeData(PlayerResourceType.CurrencyPrimary, Mathf.Max(MathHelper.ceil_to_multiple(level_base_cost * m_appraisal_level_modifier + m_appraisal_level_limit_modifier * (level_limit_cost - level_base_cost), m_appraisal_ceiling_multiple), m_appraisal_value_min)); 
    }

    public PlayerResourceChangeData get_upgrade_cost(ClawSaveData data) {
        return get_upgrade_cost(data.Level);
    }

    public PlayerResourceChangeData get_upgrade_cost(int level) {
        // Cost grows as a power of the level on top of a base value, with every coefficient read
        // from ABVariables, then rounds up to the configured multiple.
        return new PlayerResourceChangeData(PlayerResourceType.CurrencyPrimary, MathHelper.ceil_to_multiple(ABVariables.CLAW_UPGRADE_BASE_COST.Value + Mathf.Pow(level, ABVariables.CLAW_UPGRADE_LEVEL_EXPONENT.Value) * ABVariables.CLAW_UPGRADE_LEVEL_MULTIPLIER.Value, ABVariables.CLAW_UPGRADE_CEILING_MULTIPLE.Value));
    }
}
