/*
 * Owns the claw save-data list and the instance ID of the equipped claw, and stores both through
 * SaveSystem under indexed keys. Instance IDs come from a counter that rises on each add and is
 * saved with the list, so sold claws leave gaps in the IDs. Load falls back to a copy of the
 * default claw when nothing is stored and replaces a current ID that matches no claw. Selling
 * refuses to remove the last claw, and static events report additions, equips and sales.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ClawInventory : MonoBehaviourSingleton<ClawInventory> {
    private const string CLAW_INVENTORY_COUNT_SAVE_KEY = "ClawManager::Inventory::Count";
    private const string CURRENT_CLAW_OBJECT_INSTANCE_ID_SAVE_KEY = "ClawManager::Inventory::CurrentID";
    private const string LAST_INSTANCE_ID_GENERATED_SAVE_KEY = "ClawManager::Inventory::LastIDGenerated";

    [SerializeField]
    private ClawSaveData m_default_claw;

    private int m_current_claw_id;
    private int m_last_claw_instance_id;
    private List<ClawNameGeneratorBase> m_name_generators;

    #region Events
    public static event Action<ClawSaveData, AcquisitionType> on_claw_added_event;
    public static event Action<ClawSaveData, ClawSaveData> on_claw_equiped_event;
    public static event Action<ClawSaveData> on_claw_sold_event;
    #endregion

    public List<ClawSaveData> Claws {
        get;
        private set;
    }

    public static ClawSaveData Current {
        // The claw is looked up by ID on every read, so Current returns null whenever the stored
        // ID matches no claw.
        get { return MonoBehaviourSingleton<ClawInventory>.Instance.get(MonoBehaviourSingleton<ClawInventory>.Instance.m_current_claw_id); }
    }

    public void add(ClawSaveData data, AcquisitionType type) {
        // The counter is incremented and then assigned, so the first claw added with a zero
        // counter gets ID 1.
        data.InstanceID = m_last_claw_instance_id = m_last_claw_instance_id + 1;
        Claws.Add(data);

        if (on_claw_added_event != null) {
            on_claw_added_event(data, type);
        }
    }

    private void Awake() {
        MonoBehaviourSingleton<ClawInventory>.Instance = this;

        Claws = new List<ClawSaveData>();
        m_name_generators = new List<ClawNameGeneratorBase>(GetComponentsInChildren<ClawNameGeneratorBase>());
    }

    public void debug_sell_inventory() {
        ClawSaveData current_claw = Current;

        // Iterates a copy because sell_claw removes from Claws; the equipped claw is skipped.
        var claws = new List<ClawSaveData>(Claws);
        foreach (var claw in claws) {
            if (claw != current_claw) {
                sell_claw(claw);
            }
        }
    }

    // Generates a name for a claw
    public string generate_claw_name(int claw_level_limit) {
        List<ClawNameGeneratorBase> valid_generators = m_name_generators.FindAll(x => MathHelper.within_inclusive(claw_level_limit, x.MinimumClawLevelLimit, x.MaximumClawLevelLimit));
        // Each call raises by one the weight of every generator eligible for this level limit,
        // before the weighted pick.
        valid_generators.ForEach(x => { x.Weight += 1; });

        ClawNameGeneratorBase name_generator = WeightedObjectHelper.get_random_weighted_entry<ClawNameGeneratorBase>(valid_generators);
        if (name_generator == null) {
            return "Null";
        }

        return name_generator.generate();
    }

    public ClawSaveData get(int instance_id) {
        foreach (var claw in Claws) {
            if (claw.InstanceID == instance_id) {
                return claw;
            }
        }

        return null;
    }

    private string get_save_key_base(int index) {
        // The index is zero-padded to three digits, e.g. 7 gives a key base ending in [007]::.
        return "ClawManager::Inventory[" + index.ToString("000") + "]::";
    }

    public void load() {
        int inventory_count = SaveSystem.get_int(CLAW_INVENTORY_COUNT_SAVE_KEY, 0);
        m_last_claw_instance_id = SaveSystem.get_int(LAST_INSTANCE_ID_GENERATED_SAVE_KEY, 0);
        m_current_claw_id = SaveSystem.get_int(CURRENT_CLAW_OBJECT_INSTANCE_ID_SAVE_KEY, 0);

        Claws.Clear();
        if (inventory_count <= 0) {
            // An empty save starts with a copy of the serialized default claw, which does not pass
            // through add and keeps its own instance ID.
            Claws.Add(new ClawSaveData(m_default_claw));
        } else {
            for (int i = 0; i < inventory_count; ++i) {
                ClawSaveData claw_object = new ClawSaveData();
                claw_object.load(get_save_key_base(i));
                Claws.Add(claw_object);
            }
        }

        if (get(m_current_claw_id) == null) {
            // Replaces a current ID that matches no claw with the first claw's ID; Claws always
            // has at least one entry here.
            m_current_claw_id = Claws[0].InstanceID;
        }

        m_name_generators.ForEach(x => x.load());
    }

    public void save() {
        SaveSystem.set_int(CLAW_INVENTORY_COUNT_SAVE_KEY, Claws.Count);
        SaveSystem.set_int(LAST_INSTANCE_ID_GENERATED_SAVE_KEY, m_last_claw_instance_id);
        SaveSystem.set_int(CURRENT_CLAW_OBJECT_INSTANCE_ID_SAVE_KEY, m_current_claw_id);

        for (int i = 0; i < Claws.Count; ++i) {
            // Claws are saved by list position, so after a sale the later entries shift down and
            // the saved count matches.
            Claws[i].save(get_save_key_base(i));
        }

        m_name_generators.ForEach(x => x.save());
    }

    public bool sell_claw(ClawSaveData data) {
        // Refusing when only one claw remains keeps the inventory non-empty.
        if (data == null || !Claws.Contains(data) || Claws.Count <= 1) {
            return false;
        }

        MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(MonoBehaviourSingleton<ClawHelper>.Instance.get_sell_value(data), PlayerResourceSource.SellClaw);

        Claws.Remove(data);
        if (on_claw_sold_event != null) {
            on_claw_sold_event(data);
        }

        return true;
    }

    public void set_current_claw(ClawSaveData data) {
        if (Claws.Contains(data)) {
            ClawSaveData old_data = Current;

            // The ID changes either way, but the equip event fires only once the world is set up.
            data.Viewed = true;
            m_current_claw_id = data.InstanceID;

            if (Main.IsWorldSetup && on_claw_equiped_event != null) {
                on_claw_equiped_event(data, old_data);
            }
        }
    }
}
