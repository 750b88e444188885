/*
 * Serializable record of one owned claw: instance number, definition ID, display name, two
 * material indices, a viewed flag and a list of bonus attributes. load and save store each field
 * in SaveSystem under keys made by appending a fixed suffix to a caller-supplied base key;
 * attributes are stored as a count plus indexed sub-keys. Level and LevelLimit are derived from
 * attribute points divided by ClawHelper's AttributePointsPerLevel. upgrade spends player
 * resources to hand out points at random and then raises the static on_claw_upgraded_event. Scroll
 * views and sorting read the claw through IconName, ObjectName and SortWeight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ClawSaveData : IScrollViewData, ISortable {
    [SerializeField]
    private int m_instance_id;
    [SerializeField]
    private string m_resource_definition_id;
    [SerializeField]
    private string m_display_name;
    [SerializeField]
    private int m_material_index_primary;
    [SerializeField]
    private int m_material_index_secondary;
    [SerializeField]
    private List<ClawAttribute> m_attributes;
    /// <summary>
    /// Static, so one subscription hears upgrades from every claw. The array lists the attribute
    /// that received each awarded point, in award order.
    /// </summary>
    public static event Action<ClawSaveData, ClawAttribute[]> on_claw_upgraded_event;
    public ClawSaveData() {
        m_attributes = new List<ClawAttribute>();
    }
    /// <summary>
    /// Copies the fields into a new attribute list, so adding or removing entries on one list
    /// leaves the other unchanged. Viewed is not copied and keeps its default of false.
    /// </summary>
    public ClawSaveData(ClawSaveData data) {
        m_attributes = new List<ClawAttribute>();
        InstanceID = data.InstanceID;
        ResourceDefinitionID = data.ResourceDefinitionID;
        DisplayName = data.DisplayName;
        MaterialIndexPrimary = data.MaterialIndexPrimary;
        MaterialIndexSecondary = data.MaterialIndexSecondary;
        Attributes = new List<ClawAttribute>(data.Attributes);
    }
    /// <summary>
    /// Returns the existing attribute of that bonus type when there is one, so adding through this
    /// method keeps each type at most once.
    /// </summary>
    public ClawAttribute add_attribute(ClawBonusType type) {
        ClawAttribute attribute = get_attribute(type);
        if (attribute == null) {
            attribute = new ClawAttribute(type);
            Attributes.Add(attribute);
        }
        return attribute;
    }
    public ClawAttribute get_attribute(ClawBonusType type) {
        // FirstOrDefault yields null when no attribute has the requested type.
        return Attributes.FirstOrDefault(delegate(ClawAttribute attr) {
            return attr.ClawBonusType == type;
        });
    }
    private string get_attribute_save_key_base(string base_key, int index) {
        // Pads the index to two digits: base key "Claw" with index 3 gives "ClawAttribute[03]".
        return base_key + "Attribute[" + index.ToString("00") + "]";
    }
    private string get_instance_id_save_key(string base_key) {
        return base_key + "InstanceID";
    }
    private string get_material_index_primary_save_key(string base_key) {
        return base_key + "MaterialIndexPrimary";
    }
    private string get_material_index_secondary_save_key(string base_key) {
        return base_key + "MaterialIndexSecondary";
    }
    private string get_name_save_key(string base_key) {
        return base_key + "Name";
    }
    private string get_num_attributes_save_key(string base_key) {
        return base_key + "NumAttributes";
    }
    private string get_resource_definition_id_save_key(string base_key) {
        return base_key + "ResourceDefinitionID";
    }
    private string get_viewed_save_key(string base_key) {
        return base_key + "Viewed";
    }
    /// <summary>
    /// Reads every field, using 0, the empty string or false when a key is missing, then rebuilds
    /// attributes from the stored count. Loaded attributes are appended to the current list. Any
    /// attribute whose PointLimit loads as 0 is skipped, so a stored count of 4 can yield fewer
    /// entries.
    /// </summary>
    public void load(string base_key) {
        InstanceID = SaveSystem.get_int(get_instance_id_save_key(base_key), 0);
        ResourceDefinitionID = SaveSystem.get_string(get_resource_definition_id_save_key(base_key), string.Empty);
        DisplayName = SaveSystem.get_string(get_name_save_key(base_key), string.Empty);
        MaterialIndexPrimary = SaveSystem.get_int(get_material_index_primary_save_key(base_key), 0);
        MaterialIndexSecondary = SaveSystem.get_int(get_material_index_secondary_save_key(base_key), 0);
        Viewed = SaveSystem.get_bool(get_viewed_save_key(base_key), false);
        int num_attributes = SaveSystem.get_int(get_num_attributes_save_key(base_key), 0);
        for (int i = 0; i < num_attributes; i++) {
            ClawAttribute attribute = new ClawAttribute();
            attribute.load(get_attribute_save_key_base(base_key, i));
            if (attribute.PointLimit != 0) {
                Attributes.Add(attribute);
            }
        }
    }
    /// <summary>
    /// Writes the count and then each attribute under its indexed key. Entries at higher indices
    /// left by an earlier, longer save stay in storage, but load reads only up to the stored count.
    /// </summary>
    public void save(string base_key) {
        SaveSystem.set_int(get_instance_id_save_key(base_key), InstanceID);
        SaveSystem.set_string(get_resource_definition_id_save_key(base_key), ResourceDefinitionID);
        SaveSystem.set_string(get_name_save_key(base_key), DisplayName);
        SaveSystem.set_int(get_material_index_primary_save_key(base_key), MaterialIndexPrimary);
        SaveSystem.set_int(get_material_index_secondary_save_key(base_key), MaterialIndexSecondary);
        SaveSystem.set_bool(get_viewed_save_key(base_key), Viewed);
        SaveSystem.set_int(get_num_attributes_save_key(base_key), Attributes.Count);
        for (int i = 0; i < Attributes.Count; i++) {
            Attributes[i].save(get_attribute_save_key_base(base_key, i));
        }
    }
    public override string ToString() {
        // Produces, for example, "[007] Name (definitionId)", followed by one line per attribute.
        string str = "[" + InstanceID.ToString("000") + "] " + DisplayName + " (" + ResourceDefinitionID + ")";
        foreach (ClawAttribute attr in Attributes) {
            str += "\n" + attr;
        }
        return str;
    }
    public void upgrade() {
        // When Level already equals LevelLimit, nothing is charged or changed. Otherwise the
        // upgrade goes ahead only if remove_amount takes ClawHelper's cost and returns true.
        if (Level != LevelLimit && MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(MonoBehaviourSingleton<ClawHelper>.Instance.get_upgrade_cost(this), PlayerResourceSource.ClawAttributeUpgrade)) {
            int points = 0;
            // On the last level step, every point still missing across all attributes is awarded,
            // so the claw reaches its limits exactly; e.g. limits 5 and 4 with points 4 and 2 give
            // 3 points. Otherwise a fixed AttributePointsPerLevel is awarded.
            if (Level == LevelLimit - 1) {
                foreach (ClawAttribute attr in Attributes) {
                    points += attr.PointLimit - attr.Points;
                }
            } else {
                points = MonoBehaviourSingleton<ClawHelper>.Instance.AttributePointsPerLevel;
            }
            ClawAttribute[] upgraded = new ClawAttribute[points];
            int index = 0;
            // Each point goes to an attribute drawn by WeightedObjectHelper from the whole list,
            // and the same attribute can be drawn more than once. A null draw still uses up the
            // point without recording it.
            while (points > 0) {
                ClawAttribute attribute = WeightedObjectHelper.get_random_object<ClawAttribute>(Attributes);
                if (attribute != null) {
                    attribute.Points++;
                    upgraded[index++] = attribute;
                }
                points--;
            }
            if (on_claw_upgraded_event != null) {
                on_claw_upgraded_event(this, upgraded);
            }
        }
    }
    public List<ClawAttribute> Attributes {
        get {
            return m_attributes;
        }
        private set {
            m_attributes = value;
        }
    }
    public string DisplayName {
        get {
            return m_display_name;
        }
        set {
            m_display_name = value;
        }
    }
    public string IconName {
        get {
            // The icon is looked up by the definition ID.
            return ResourceDefinitionID;
        }
    }
    public int InstanceID {
        get {
            return m_instance_id;
        }
        set {
            m_instance_id = value;
        }
    }
    public int Level {
        get {
            int points = 0;
            foreach (ClawAttribute attr in Attributes) {
                points += attr.Points;
            }
            // Rounds up, so a partial level counts: at 3 points per level, 7 points give
            // ceil(2.33) = 3.
            return Mathf.CeilToInt((float)points / (float)MonoBehaviourSingleton<ClawHelper>.Instance.AttributePointsPerLevel);
        }
    }
    public int LevelLimit {
        get {
            int points = 0;
            foreach (ClawAttribute attr in Attributes) {
                points += attr.PointLimit;
            }
            // Uses the same rounding over the point limits; e.g. limits summing to 10 at 3 per
            // level give a limit of 4.
            return Mathf.CeilToInt((float)points / (float)MonoBehaviourSingleton<ClawHelper>.Instance.AttributePointsPerLevel);
        }
    }
    public int MaterialIndexPrimary {
        get {
            return m_material_index_primary;
        }
        set {
            m_material_index_primary = value;
        }
    }
    public int MaterialIndexSecondary {
        get {
            return m_material_index_secondary;
        }
        set {
            m_material_index_secondary = value;
        }
    }
    public string ObjectName {
        get {
            return ToString();
        }
    }
    public string ResourceDefinitionID {
        get {
            return m_resource_definition_id;
        }
        set {
            m_resource_definition_id = value;
        }
    }
    public int SortWeight {
        get {
            // Sorts by the sell amount from ClawHelper, recomputed on every read.
            return MonoBehaviourSingleton<ClawHelper>.Instance.get_sell_value(this).ChangeAmount;
        }
    }
    /// <summary>
    /// Has no serialized backing field, so it persists only through save and load.
    /// </summary>
    public bool Viewed { get; set; }
}
