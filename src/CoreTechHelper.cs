/// <summary>
/// Persists a MetricEventData through SaveSystem as five entries, whose keys append EventName,
/// PrimaryType, SecondaryType, TertiaryType and Value to one caller-supplied key. save_metric and
/// load_metric must be given the same key for a round trip. The EventName entry also serves as the
/// marker that a metric was stored.
/// </summary>
public static class CoreTechHelper {
    private static string get_event_name_save_key(string save_key_base) {
        return save_key_base + "EventName";
    }
    private static string get_primary_type_save_key(string save_key_base) {
        return save_key_base + "PrimaryType";
    }
    private static string get_secondary_type_save_key(string save_key_base) {
        return save_key_base + "SecondaryType";
    }
    private static string get_tertiary_type_save_key(string save_key_base) {
        return save_key_base + "TertiaryType";
    }
    private static string get_value_save_key(string save_key_base) {
        return save_key_base + "Value";
    }
    public static MetricEventData load_metric(string save_key) {
        // Returns null when no event name is stored under this key, checked in the
        // SaveKeyType.Other space.
        if (!SaveSystem.has_key(get_event_name_save_key(save_key), SaveKeyType.Other)) {
            return null;
        }
        string event_name = SaveSystem.get_string(get_event_name_save_key(save_key), string.Empty);
        string primary_type = SaveSystem.get_string(get_primary_type_save_key(save_key), string.Empty);
        string secondary_type = SaveSystem.get_string(get_secondary_type_save_key(save_key), string.Empty);
        string tertiary_type = SaveSystem.get_string(get_tertiary_type_save_key(save_key), string.Empty);
        // A missing value reads as int.MaxValue, and the fifth constructor argument is always null
        // here.
        return new MetricEventData(event_name, primary_type, secondary_type, tertiary_type, null, SaveSystem.get_int(get_value_save_key(save_key), int.MaxValue));
    }
    public static void save_metric(MetricEventData script, string save_key) {
        SaveSystem.set_string(get_event_name_save_key(save_key), script.EventName);
        SaveSystem.set_string(get_primary_type_save_key(save_key), script.PrimaryType);
        SaveSystem.set_string(get_secondary_type_save_key(save_key), script.SecondaryType);
        SaveSystem.set_string(get_tertiary_type_save_key(save_key), script.TertiaryType);
        // ValueInt is read through .Value, so it must hold a value or this call throws.
        SaveSystem.set_int(get_value_save_key(save_key), script.ValueInt.Value);
    }
}
