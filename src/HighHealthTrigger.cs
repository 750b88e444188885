/*
 * Trigger that fires while the agent's health is above healthThreshold. Init does nothing.
 */
using UnityEngine;
using UnityEngine.AI;

public class HighHealthTrigger : BaseTrigger
{
    public float healthThreshold = 50.0f;

    protected override bool Evaluate(AIBehaviors fsm)
    {
        return IsThresholdCrossed(fsm);
    }

    protected override void Init()
    {

    }

    public bool IsThresholdCrossed(AIBehaviors fsm)
    {

        // The comparison is strict, so health exactly equal to the threshold, such as 50, does not
        // fire.
        return fsm.GetHealthValue() > healthThreshold;
        
    }

    
}
