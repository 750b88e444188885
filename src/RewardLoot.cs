/*
 * Reward granting one loot entry, looked up by ID when activated and acquired with the stored
 * acquisition type. The loot ID and acquisition type persist under suffixed keys of the caller's
 * save_key, after the base reward's entries.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class RewardLoot : RewardBase
{
    [SerializeField]
    private string m_loot_id;

    /// <summary>
    /// Restores the reward from entries written by save under the same save_key.
    /// </summary>
    public RewardLoot(string save_key) : base(save_key)
    {
        this.load(save_key);
    }

    public RewardLoot(string reward_generator_id, string loot_id, AcquisitionType acquisition_type) : base(RewardType.Loot, reward_generator_id)
    {
        this.m_loot_id     = loot_id;
        this.AcquisitionType = acquisition_type;
    }

    public override void activate()
    {
        // When no loot matches LootID, activation does nothing.
        LootBase loot = GameHelperPC2.get_loot(this.LootID);
        if (loot != null)
        {
            loot.on_acquisition(this.AcquisitionType, null, null, 0);
        }
    }

    private string get_acquisition_type_save_key(string save_key)
    {
        return save_key + "AcquisitionType";
    }

    private string get_loot_id_save_key(string save_key)
    {
        return save_key + "LootID";
    }

    protected override void load(string save_key)
    {
        base.load(save_key);
        // Missing entries fall back to an empty loot ID and ClawGrab.
        this.LootID       = SaveSystem.get_string(this.get_loot_id_save_key(save_key), string.Empty);
        this.AcquisitionType = SaveSystem.get_enum<AcquisitionType>(this.get_acquisition_type_save_key(save_key), AcquisitionType.ClawGrab);
    }
    public override void save(string save_key)
    {
        base.save(save_key);
        SaveSystem.set_string(this.get_loot_id_save_key(save_key), this.LootID);
        SaveSystem.set_enum<AcquisitionType>(this.get_acquisition_type_save_key(save_key), this.AcquisitionType);
    }

    public AcquisitionType AcquisitionType
    {
        get;
        private set;
    }

    public string LootID
    {
        get
        {
            return this.m_loot_id;
        }
        private set
        {
            this.m_loot_id = value;
        }
    }
}
