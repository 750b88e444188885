/*
 * Plain data for level-scaled objectives and rewards, and a contract for anything reporting a
 * difficulty rating; rewards add a rating and a value exponent.
 */
using UnityEngine;

public struct ScalingObjectiveData {
    public float base_value;
    public float level_multipilier;
    public float level_exponent;
    public float value_range;
    public int ceiling_multiple;
};

public struct ScalingRewardData {
    public float difficulty_rating;
    public float base_value;
    public float level_multipilier;
    public float level_exponent;
    public float value_range;
    public float value_exponent;
    public int ceiling_multiple;
};

public interface IDifficultyRating {
    float DifficultyRating { get; }
};
