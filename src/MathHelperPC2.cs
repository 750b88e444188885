/*
 * Small numeric helpers for clamping, biased random values and integer wrapping.
 */
using UnityEngine;

public static class MathHelperPC2 {
    public static double clamp(double value, double min, double max) {
        if (value < min) {
            return min;
        }

        if (value > max) {
            return max;
        }

        return value;
    }

    /// <summary>
    /// A power above 1 pushes results toward to, since Random.value 0.5 squared gives t 0.75.
    /// </summary>
    public static float random_biased_lerp(float from, float to, float power) {
		return Mathf.Lerp(from, to, 1f - Mathf.Pow(Random.value, power));
	}

    /// <summary>
    /// The result wraps into min..max inclusive. For min 0 and max 4, 7 gives 2 and -1 gives 4.
    /// </summary>
    public static int wrap(int value, int min, int max) {
        var size = max - min + 1;

        if (value < min) {
            value += size * ((min - value) / size + 1);
        }
        
        return min + (value - min) % size;
    }
}
