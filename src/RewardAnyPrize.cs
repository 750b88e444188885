/*
 * A reward that, when activated, grants a random loot prize of at least a minimum rarity for the
 * player's highest unlocked machine. The prize is handed over through on_acquisition with the
 * stored acquisition type. Minimum rarity and acquisition type persist under keys that add a
 * suffix to the caller's save_key, next to the base class's ID and type entries.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class RewardAnyPrize : RewardBase
{
    [SerializeField]
    private LootPrizeRarity m_min_rarity;

    /// <summary>
    /// Rebuilds the reward from entries written by save under the same save_key.
    /// </summary>
    public RewardAnyPrize(string save_key) : base(save_key)
    {
        this.load(save_key);
    }

    public RewardAnyPrize(string reward_generator_id, LootPrizeRarity min_rarity, AcquisitionType acquisition_type) : base(RewardType.AnyPrize, reward_generator_id)
    {
        this.MinRarity     = min_rarity;
        this.AcquisitionType = acquisition_type;
    }

    /// <summary>
    /// Each call rolls a new prize and overwrites PrizeRewarded. When no prize matches, nothing is
    /// acquired and PrizeRewarded stays null.
    /// </summary>
    public override void activate()
    {
        this.PrizeRewarded = MonoBehaviourSingleton<PrizeManager>.Instance.get_random_prize(MonoBehaviourSingleton<MachineManager>.Instance.get_max_unlocked_machine().MachineType, this.MinRarity, CompareType.GreaterThanOrEqual);
        if (this.PrizeRewarded != null)
        {
            this.PrizeRewarded.on_acquisition(this.AcquisitionType, null, null, 0);
        }
    }

    private string get_acquisition_type_save_key(string save_key)
    {
        return save_key + "AcquisitionType";
    }

    private string get_min_rarity_save_key(string save_key)
    {
        return save_key + "MinRarity";
    }

    protected override void load(string save_key)
    {
        base.load(save_key);
        // Falls back to ClawGrab when nothing is stored. MinRarity instead falls back to whatever
        // m_min_rarity already holds.
        this.AcquisitionType = SaveSystem.get_enum<AcquisitionType>(this.get_acquisition_type_save_key(save_key), AcquisitionType.ClawGrab);
        this.MinRarity = SaveSystem.get_enum<LootPrizeRarity>(this.get_min_rarity_save_key(save_key), this.MinRarity);
    }
    public override void save(string save_key)
    {
        base.save(save_key);
        SaveSystem.set_enum<AcquisitionType>(this.get_acquisition_type_save_key(save_key), this.AcquisitionType);
        SaveSystem.set_enum<LootPrizeRarity>(this.get_min_rarity_save_key(save_key), this.MinRarity);
    }

    public AcquisitionType AcquisitionType
    {
        get;
        private set;
    }

    public LootPrizeRarity MinRarity
    {
        get
        {
            return this.m_min_rarity;
        }
        private set
        {
            this.m_min_rarity = value;
        }
    }

    /// <summary>
    /// Holds only the result of the latest activate; save does not persist it.
    /// </summary>
    public LootPrize PrizeRewarded
    {
        get;
        private set;
    }
}
