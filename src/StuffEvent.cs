using UnityEngine;
using System.Collections.Generic;

public struct InputEventData
{
    public TouchPhase Phase;                // Phase of the touch
    public Vector2 CurrentTouchPosition;    // Current position of the touch
    public Vector2 TouchStartPosition;      // Location where this touch started
    public Vector2 StationaryPosition;      // Location where the touch was when it was last defined stationary
    public Vector2 StationaryDelta;         // Delta between current position and the stationary position
    public Vector2 TouchDelta;              // Delta between current position and last frames position
    public Vector2 TotalTouchDelta;         // Delta between this position and the first touch
    public int TouchID;                     // Unique ID for this touch
    public GameObject TouchedObject;        // The object that this touch hit, if applicable
}

public struct LootEventData
{
    public LootBase loot;
    public List<RewardBase> rewards;
    public AcquisitionType acquisition_type;
    public Vector3? world_position;
    public Vector3? screen_position;
    public int grabs_elapsed;
}
