/*
 * Value type that tracks the claw's remaining and total travel along a vertical and a horizontal
 * leg. Travelled distances and completion fractions are derived on each read, per axis and
 * combined, from the four stored distances.
 */
using UnityEngine;

public struct ClawWaitingData {
    public float VerticalDistanceRemaining { get; set; }
    public float VerticalTotalTravelDistance { get; set; }
    public float HorizontalDistanceRemaining { get; set; }
    public float HorizontalTotalTravelDistance { get; set; }
    public float VerticalPercentageTraveled {
        get {
            // With a zero total, the fraction is reported as 0 instead of dividing by zero. For
            // example, a total of 10 with 4 remaining gives 6 travelled and 0.6.
            if (VerticalTotalTravelDistance == 0f) {
                return 0f;
            }
            return VerticalDistanceTravelled / VerticalTotalTravelDistance;
        }
    }
    public float VerticalDistanceTravelled {
        get {
            return VerticalTotalTravelDistance - VerticalDistanceRemaining;
        }
    }
    public float HorizontalPercentageTraveled {
        get {
            if (HorizontalTotalTravelDistance == 0f) {
                return 0f;
            }
            return HorizontalDistanceTravelled / HorizontalTotalTravelDistance;
        }
    }
    public float HorizontalDistanceTravelled {
        get {
            return HorizontalTotalTravelDistance - HorizontalDistanceRemaining;
        }
    }
    public float TotalTravelDistance {
        get {
            return VerticalTotalTravelDistance + HorizontalTotalTravelDistance;
        }
    }
    public float TotalDistanceRemaining {
        get {
            return VerticalDistanceRemaining + HorizontalDistanceRemaining;
        }
    }
    public float TotalDistanceTravelled {
        get {
            return TotalTravelDistance - TotalDistanceRemaining;
        }
    }
    public float TotalPercentageTraveled {
        get {
            // The combined fraction weights each axis by its length: vertical 10 with 4 remaining
            // plus horizontal 5 with 5 remaining gives 6 / 15 = 0.4.
            if (TotalTravelDistance == 0f) {
                return 0f;
            }
            return TotalDistanceTravelled / TotalTravelDistance;
        }
    }
    /// <summary>
    /// Zeroes all four stored distances, which makes every derived value 0.
    /// </summary>
    public void reset() {
        VerticalDistanceRemaining = 0f;
        VerticalTotalTravelDistance = 0f;
        HorizontalDistanceRemaining = 0f;
        HorizontalTotalTravelDistance = 0f;
    }
}
