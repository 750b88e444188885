/*
 * Tracks one claw bonus type's earned points against its limit and offers the remaining gap as a
 * weight for random selection. Each field is saved under its own key built from a caller-supplied
 * prefix, so several attributes can share the save system without clashing.
 */
using UnityEngine;
using System;

[Serializable]
public class ClawAttribute : IWeightedObject
{
    /// <summary>
    /// Remaining room below the limit, e.g. a limit of 10 with 3 points gives weight 7; a full
    /// attribute weighs 0.
    /// </summary>
    public int Weight { get { return PointLimit - Points; } }

    //--------------------------------------------------------------------------
    // VARIABLES

    public ClawBonusType ClawBonusType;

    public int Points;
    public int PointLimit;

    //--------------------------------------------------------------------------
    // INITIALIZATION

    public ClawAttribute() { }
    public ClawAttribute(ClawBonusType type) { ClawBonusType = type; }

    //--------------------------------------------------------------------------
    // CLASS METHODS

    private string get_claw_bonus_type_save_key(string save_key_prefix)
    {
        // Keys are the prefix plus a fixed suffix, e.g. a prefix of Claw0:: gives
        // Claw0::ClawBonusType.
        return save_key_prefix + "ClawBonusType";
    }
    private string get_points_limit_save_key(string save_key_prefix)
    {
        return save_key_prefix + "PointsLimit";
    }
    private string get_points_save_key(string save_key_prefix)
    {
        return save_key_prefix + "Points";
    }
    public void load(string save_key_prefix)
    {
        // The current ClawBonusType is passed as the fallback for a missing saved value.
        ClawBonusType = SaveSystem.get_enum<ClawBonusType>(get_claw_bonus_type_save_key(save_key_prefix), ClawBonusType);
        // Negative saved values are raised to zero, as is the limit below.
        Points = Mathf.Max(SaveSystem.get_int(get_points_save_key(save_key_prefix)), 0);
        PointLimit = Mathf.Max(SaveSystem.get_int(get_points_limit_save_key(save_key_prefix)), 0);
    }
    public void save(string save_key_prefix)
    {
        SaveSystem.set_enum(get_claw_bonus_type_save_key(save_key_prefix), ClawBonusType);
        SaveSystem.set_int(get_points_save_key(save_key_prefix), Points);
        SaveSystem.set_int(get_points_limit_save_key(save_key_prefix), PointLimit);
    }
    public override string ToString()
    {
        // Reads as the type name followed by points and limit, e.g. 3 / 10.
        return ClawBonusType + ": " + Points + " / " + PointLimit;
    }
}
