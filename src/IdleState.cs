/*
 * Idle AI state that, on entry, turns the agent toward a helper object placed one unit in front of
 * it and plays audio. The helper is destroyed when the state ends, so each Init must be paired
 * with StateEnded.
 */
using UnityEngine;

public class IdleState : BaseState
{
	private GameObject targetRotationObject;
	
	protected override void Action(AIBehaviors fsm)
	{
		fsm.MoveTowardsAg(fsm.transform, 0, rotationSpeed);
	}
	
	protected override void Init(AIBehaviors fsm)
	{
		Transform t = fsm.transform;
		targetRotationObject = new GameObject("RotationTarget");
		Transform t2 = targetRotationObject.transform;
		t2.position = t.position + t.forward;
		fsm.RotateAgent(t2, rotationSpeed);
		t2.parent = t;
    	fsm.PlayAudio();
    }
    
	protected override bool Reason(AIBehaviors fsm)
	{
		return true;
	}
	
	protected override void StateEnded(AIBehaviors fsm)
	{
		if (Application.isPlaying)
		{
			Destroy(targetRotationObject);
		}
		else
		{
			// Destroy cannot be used outside play mode, so cleanup in the editor uses
			// DestroyImmediate.
			DestroyImmediate(targetRotationObject);
		}
	}
}
